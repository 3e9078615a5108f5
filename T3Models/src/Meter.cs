/*
 * Measures a typing session. A Stopwatch holds the running time with pauses left out, and a
 * one-second Timer recomputes net speed, accuracy, true accuracy and characters per minute from
 * the Entries, Errors and TotalErrors counters that callers update. Start, Pause, Resume and Stop
 * drive both clocks together and raise matching events. Stop clears the per-lesson counters and
 * figures but keeps the totals and the average lists. ComputeAverageStats pauses the meter and
 * folds the current figures into running averages across lessons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;

namespace T3Models
{
    class Meter
    {
        /// <summary>
        /// Advances only while the meter runs, since Pause stops it and Stop resets it, so every
        /// rate leaves paused time out.
        /// </summary>
        private Stopwatch watch;
        private Timer timer;
        /// <summary>
        /// Stopwatch reading at the previous TimeDif call, used to measure the gap between
        /// keystrokes.
        /// </summary>
        private long lastCharTime;
        private double totalTime;

        #region  Properities
        public int Errors { get; set; }
        public int TotalErrors { get; set; }
        public MeterState State { get; private set; }
        public int Entries { get; set; }
        public double ElapsedTimeInSec { get; set; }
        public double TotalElapsedTimeInSec { get; set; }
        public int TotalStrokes { get; set; }
        public int Strokes { get; set; }
        public float Speed { get; set; }
        public float Accuracy { get; set; }
        public float TrueAccuracy { get; set; }
        public float AverageSpeed { get; set; }
        public float AverageAccuracy { get; set; }
        public float AverageTrueAccuracy { get; set; }
        public float CPMSpeed { get; internal set; }
        public float AverageCPMSpeed { get; internal set; }
        #endregion


        //entry's collection for lesson averages
        private List<float> accuracyEntries = new List<float>();
        private List<float> trueAccuracyEntries = new List<float>();
        private List<float> speedEntries = new List<float>();
        private List<float> cpmEntries = new List<float>();

        #region Events
        public delegate void OnStartedDelegate();
        public event OnStartedDelegate OnStarted;

        public delegate void OnResumedDelegate();
        public event OnResumedDelegate OnResumed;

        public delegate void OnStoppedDelegate();
        public event OnStoppedDelegate OnStopped;

        public delegate void OnPausedDelegate();
        public event OnPausedDelegate OnPaused;
        #endregion

        public Meter()
        {
            timer = new Timer();
            watch = new Stopwatch();
            State = MeterState.NotStarted;
            lastCharTime = 0;
            totalTime = 0;
            this.Accuracy = 100;
            this.Speed = 0;
            timer.Interval = 1 * 1000;
            timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// Runs once a second while the meter runs, so the figures read between ticks come from the
        /// last tick.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            totalTime = watch.ElapsedMilliseconds;
            this.Speed = (float)Math.Round(CalculateNetWpm(Entries, Errors, totalTime));
            // Net speed drops below zero once errors per minute exceed gross words per minute, so
            // it is clamped to zero.
            Speed = Speed < 0 ? 0 : Speed;
            this.Accuracy = (float)Math.Round(CalculateAccuracy(Entries, Errors));
            this.TrueAccuracy = (float)Math.Round(CalculateAccuracy(Entries, TotalErrors));
            // Characters per minute count every entry, as the gross speed does.
            this.CPMSpeed = (float)Math.Round(Entries / (totalTime / 60000));


            // These count ticks rather than reading the stopwatch, each tick adding one second.
            ElapsedTimeInSec += 1;
            TotalElapsedTimeInSec += 1;
        }
        /// <summary>
        /// This computes the gross words per minute of the student
        /// </summary>
        /// <param name="entriesLength"></param>
        /// <param name="timeTakenInMillSecs"></param>
        /// <returns></returns>
        public float CalculateGrossWpm(int entriesLength, double timeTakenInMillSecs)
        {
            var d = (float)(timeTakenInMillSecs / 1000) / (60.0f);
            // Integer division drops partial words before dividing by minutes: 123 entries over
            // 60000 ms give 123 / 5 = 24 words in 1 minute, so 24 wpm.
            return entriesLength / 5 / d;
        }
        /// <summary>
        /// This computes the netWam for both international wpm and gross computation
        /// </summary>
        /// <param name="numberOfEntries"></param>
        /// <param name="numberOfUncorrectedEntries"></param>
        /// <param name="timeInMillSecs"></param>
        /// <returns></returns>
        public float CalculateNetWpm(int numberOfEntries, int numberOfUncorrectedEntries, double timeInMillSecs)
        {

            var time = (float)(timeInMillSecs / 1000.0 / 60.0);
            var grossWpm = CalculateGrossWpm(numberOfEntries, timeInMillSecs);
            // Each uncorrected entry per minute takes one off the gross figure: 123 entries with 3
            // errors in 60000 ms give 24 - 3 = 21.
            return numberOfUncorrectedEntries > 0 ? grossWpm - (numberOfUncorrectedEntries / time) : grossWpm;
        }
        /// <summary>
        /// computes the accuracy of the student
        /// </summary>
        /// <param name="numberOfEntries"></param>
        /// <param name="numberOfIncorrectEntries"></param>
        /// <returns></returns>
        public float CalculateAccuracy(int numberOfEntries, int numberOfIncorrectEntries)
        {
            // With no entries the accuracy is 100; otherwise 50 entries with 5 errors give 45 / 50
            // * 100 = 90.
            if (numberOfEntries != 0)
                return (numberOfEntries - numberOfIncorrectEntries) / (float)numberOfEntries * 100;
            return 100;
        }
        //computes average stats for each lesson.
        public void ComputeAverageStats()
        {
            // Pausing first freezes the figures, so a tick cannot change them while they are
            // recorded.
            Pause();

            accuracyEntries.Add(Accuracy);
            trueAccuracyEntries.Add(TrueAccuracy);
            speedEntries.Add(Speed);
            cpmEntries.Add(CPMSpeed);

            // Each average is the plain mean over all recorded lessons, so speeds of 30 and 40
            // give 35.
            AverageAccuracy = accuracyEntries.Sum() / accuracyEntries.Count;
            AverageSpeed = speedEntries.Sum() / speedEntries.Count;
            AverageTrueAccuracy = trueAccuracyEntries.Sum() / trueAccuracyEntries.Count;
            AverageCPMSpeed = cpmEntries.Sum() / cpmEntries.Count;
        }

        long dif;
        public double TimeDif()
        {
            // Returns milliseconds of running time since the previous call, or since the start for
            // the first call after Start or Stop.
            dif = watch.ElapsedMilliseconds - lastCharTime;
            lastCharTime = watch.ElapsedMilliseconds;
            return dif;
        }

        public void Start()
        {
            State = MeterState.Running;
            watch.Start();
            timer.Start();
            OnStarted?.Invoke();
        }


        public void Stop()
        {
            timer.Stop();
            State = MeterState.Stopped;
            Accuracy = TrueAccuracy = 100;
            Speed = CPMSpeed = 0;
            // TotalErrors, TotalStrokes, Strokes and TotalElapsedTimeInSec are left as they are
            // and carry over into the next session.
            lastCharTime = Errors = Entries = 0;
            totalTime = 0;
            ElapsedTimeInSec = 0;
            watch.Reset();

            OnStopped?.Invoke();
        }

        public void Pause()
        {
            watch.Stop();
            timer.Stop();
            State = MeterState.Paused;
            OnPaused?.Invoke();
        }

        public void Resume()
        {
            // Only a paused meter restarts. From NotStarted or Stopped just the event fires, and
            // Start is needed to run.
            if (State == MeterState.Paused)
            {
                timer.Start();
                watch.Start();
                State = MeterState.Running;
            }
            OnResumed?.Invoke();

        }

        public enum MeterState
        {
            Running,
            Paused,
            NotStarted,
            Stopped
        }
    }
}
