/*
 * Drives one typing lesson: each key is checked against the lesson text at the current index,
 * counting strokes, errors and corrections, timing the gap since the previous key for each letter,
 * and feeding these counts to the Meter. A 100 ms timer copies the meter's live figures into
 * CurrentStats while the lesson runs. When the index reaches the end of the text, FinishLesson
 * copies the final figures into the stats objects, History and the student's averages, then stops
 * and raises OnFinished. Lesson and the four stats properties must be assigned before keys arrive,
 * since the constructor sets none of them and ProcessPressedKey writes to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Timers;

namespace T3Models
{
    public class LessonManager
    {
        SoundsPlayer player;
        int entries;
        LetterPerfomanceCounter lcounter;

        /// <summary>
        /// Running totals across lessons: Reset never clears them, so they grow for the life of
        /// this manager.
        /// </summary>
        int totalErrors;
        int totalStrokes;

        Lesson lesson;
        Meter meter;

        string inputText;// text representing items in the buffer

        int errors;// = errors that were not corrected
        int strokes;// = the number of keys pressed
        int correctedErrors;//= errors that were corrected

        int charIndex;// = index of the current character  

        public event Action OnFinished;

        bool paused;

        public bool PlaySounds { get; set; }

        /// <summary>
        /// a property represinting a lesson
        /// </summary>
        public Lesson Lesson
        {
            get { return lesson; }
            set
            {
                lesson = value;
                // Reads the first character straight away, so a lesson with empty or null text
                // throws here.
                NextCharacter = lesson.LessonText[0];
            }
        }

        /// <summary>
        /// holds the current lesson statistics
        /// </summary>
        public ILessonStatistics CurrentStats { get; set; }

        /// <summary>
        /// holds te current lesson statistics for a given lesson
        /// </summary>
        public ILessonStatistics LessonStats { get; set; }

        /// <summary>
        /// holds previous lesson stats
        /// </summary>
        public ILessonStatistics PreviousLessonStats { get; set; }

        /// <summary>
        /// the average statistics for all lessons taken by the student
        /// </summary>
        public IAverageStatistics AverageStatistics { get; set; }



        public bool Finished { get; private set; }
        public bool Running { get; set; }

        public LessonManager(Lesson lesson)
            : this()
        {
            // Set through the property, so NextCharacter shows the lesson's first character.
            this.Lesson = lesson;
        }

        /// <summary>
        /// Indices of mistakes not yet corrected; backspacing over one removes it and counts a
        /// correction.
        /// </summary>
        List<int> errorIndexs = new List<int>();
        StudentPerfomanceCounter stdp = StudentPerfomanceCounter.GetStudentPerfomanceCounter();

        Stopwatch keypressTime = new Stopwatch();

        Timer timer = new Timer();

        /// <summary>
        /// initializes a new instance of LessonManager
        /// </summary>

        public LessonManager()
        {
            // Elapsed is raised every 100 ms while the timer runs, refreshing CurrentStats between
            // keys as well.
            timer.Interval = 100;
            timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            meter = new Meter();

            // Zeroes the per-lesson counters before any key arrives.
            Reset();
            player = SoundsPlayer.GetSoundsPlayer();

            lcounter = stdp.LetterStats;
        }

        void UpdateAverageStatsValues()
        {
            AverageStatistics.AverageAccuracy = Math.Round(meter.AverageAccuracy, 2);
            AverageStatistics.AverageTrueAccuracy = Math.Round(meter.AverageTrueAccuracy,2);
            AverageStatistics.AverageSpeed = Math.Round(meter.AverageSpeed,2);
            AverageStatistics.AverageCPMSpeed = Math.Round(meter.AverageCPMSpeed, 2);
        }

        void UpdateStatsValues()
        {
            CurrentStats.Accuracy = meter.Accuracy;
            CurrentStats.TrueAccuracy = meter.TrueAccuracy;
            CurrentStats.Speed = meter.Speed;
            AverageStatistics.TotalElapsedTime = TDateConvetor.ConvertToMinutes(meter.TotalElapsedTimeInSec).ToString();
            AverageStatistics.TotalErrors = totalErrors;
            AverageStatistics.TotalStrokes = totalStrokes;
        }

        /// <summary>
        /// Runs on every tick, so the elapsed time shown keeps moving even while no key is pressed;
        /// Pause and Stop halt it.
        /// </summary>
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            CurrentStats.ElapsedTime = TDateConvetor.ConvertToMinutes(meter.ElapsedTimeInSec).ToString();
            UpdateStatsValues();
        }

        /// <summary>
        /// Copies the finished lesson into History; UpdateCurrentHistory then puts its row first in
        /// the session list. TotalErrors takes errors, which includes mistakes later corrected.
        /// </summary>
        void UpdateHistory()
        {
            History.AverageAccuracy = meter.AverageAccuracy;
            History.AverageSpeed = meter.AverageSpeed;
            History.AverageTrueAccuracy = meter.AverageTrueAccuracy;
            History.TotalTimeInMins = TDateConvetor.ConvertToMinutes(meter.TotalElapsedTimeInSec);

            History.LessonName = lesson.Name;
            History.Speed = meter.Speed;
            History.Accuracy = meter.Accuracy;
            History.TrueAccuracy = meter.TrueAccuracy;
            History.ElapsedTime = TDateConvetor.ConvertToMinutes(meter.ElapsedTimeInSec).ToString();
            History.TotalErrors = errors;
            History.CPMSpeed = meter.CPMSpeed;
            History.UpdateCurrentHistory();
        }

        /// <summary>
        /// Must run before UpdateLessonStats, which overwrites LessonStats, so that the previous
        /// lesson's figures are kept here. The "min" text is stripped from the stored elapsed time.
        /// </summary>
        void UpdatePrevLessonStats()
        {
            PreviousLessonStats.Speed = LessonStats.Speed;
            PreviousLessonStats.CPMSpeed = LessonStats.CPMSpeed;
            PreviousLessonStats.Accuracy = LessonStats.Accuracy;
            PreviousLessonStats.TrueAccuracy = LessonStats.TrueAccuracy;
            PreviousLessonStats.Strokes = LessonStats.Strokes;
            PreviousLessonStats.Errors = LessonStats.Errors;
            PreviousLessonStats.TotalErrors = LessonStats.TotalErrors;
            PreviousLessonStats.CorrectedErrors = LessonStats.CorrectedErrors;
            PreviousLessonStats.ElapsedTime = LessonStats.ElapsedTime.Replace("min", "");
            PreviousLessonStats.LessonLength = LessonStats.LessonLength;
        }

        void UpdateLessonStats()
        {
            LessonStats.Speed = meter.Speed;
            LessonStats.CPMSpeed = meter.CPMSpeed;
            LessonStats.Accuracy = meter.Accuracy;
            LessonStats.TrueAccuracy = meter.TrueAccuracy;
            LessonStats.Strokes = strokes;
            LessonStats.Errors = errorIndexs.Count;
            LessonStats.TotalErrors = errors;
            LessonStats.CorrectedErrors = correctedErrors;
            LessonStats.ElapsedTime = TDateConvetor.ConvertToMinutes(meter.ElapsedTimeInSec).ToString();
            // With null text the length stays at the previous lesson's value.
            if (lesson.LessonText != null)
            {
                LessonStats.LessonLength = lesson.LessonText.Length;
            }            
        }

        /// <summary>
        /// Each new lesson weighs half of the new average, however many came before: an average of
        /// 40 and a lesson at 60 give 50, and a further lesson at 20 gives 35. The result is saved
        /// at once.
        /// </summary>
        void UpdateStudentStats()
        {
            stdp.AverageAccuracy = (stdp.AverageAccuracy + meter.AverageAccuracy) / 2;

            stdp.AverageSpeed = (stdp.AverageSpeed + meter.AverageSpeed) / 2;

            stdp.AverageTrueAccuracy = (stdp.AverageTrueAccuracy + meter.AverageTrueAccuracy) / 2;

            stdp.AverageCPMSpeed = (stdp.AverageCPMSpeed + meter.AverageCPMSpeed) / 2;
            
            stdp.SaveStudentPerfomance();
        }

        /// <summary>
        /// push signification data to be persisted to storage when lesson is finished.
        /// </summary>
        public void FinishLesson()
        {
            // Figures are recorded only when the index is past 1, that is at least two characters
            // typed net of backspaces, so a one-character lesson or an early call just stops. The
            // meter's averages are computed first because the update steps below read them.
            if (charIndex > 1)
            {
                meter.ComputeAverageStats();
                UpdatePrevLessonStats();
                UpdateLessonStats();
                UpdateAverageStatsValues();
                UpdateHistory();

                UpdateStudentStats();

                // Finished stays true after Stop, since Reset does not clear it; subscribers see
                // the counters already zeroed when OnFinished runs.
                paused = false;
                Finished = true;
                Stop();

                //notify subscribers that a lesson is finished
                if (OnFinished != null)
                {
                    OnFinished();
                }
            }
            Stop();
        }

        /// <summary>
        /// process each key press and starts a lesson
        /// </summary>
        /// <param name="ch"></param>
        public void ProcessPressedKey(char ch)
        {
            // Every key counts as a stroke, backspaces and newlines included, before any of the
            // checks below.
            strokes++;
            totalStrokes++;
            CurrentStats.Strokes = strokes;

            // Any key resumes a paused lesson, and when the meter is not running the key starts
            // the meter, the key timer and the refresh timer.
            if (paused)
            {
                Resume();
            }
            if (meter.State != Meter.MeterState.Running)
            {
                Start();
            }
            player.PlayTypingSound();

            //do not record backspaces and newlines
            if (ch == '\b' || ch == '\n' || ch == '\r')
            {
                if (ch == '\b')
                {
                    // A backspace with nothing typed is ignored, though its stroke and sound
                    // already counted.
                    if (inputText.Length == 0)
                        return;
                    
                    inputText = inputText.Remove(inputText.Length - 1);

                    // The character just removed sits at charIndex - 1; only if it was a recorded
                    // mistake does this count as a correction, so deleting a correct letter
                    // changes no error figures.
                    if (errorIndexs.Contains(charIndex - 1))
                    {
                        errorIndexs.Remove(charIndex - 1);
                        correctedErrors++;
                    }
                    charIndex--;

                }              
            }
            else
            {
               // The expected letter, not the typed one, is credited with the result and with the
               // milliseconds since the previous key; Restart begins timing the next gap.
               var letter = new Letter()
                {
                    LetterChar = lesson.LessonText[this.charIndex]
                };

                //record the amount of time between each press
                //useful for analysing which character students make the most error
                letter.Time = keypressTime.ElapsedMilliseconds;
                keypressTime.Restart();


                this.inputText = this.inputText + ch;

                // Exact comparison: a wrong case counts as an error.
                if (ch != lesson.LessonText[charIndex])
                {
                    lcounter.AddIncorrectCharacter(letter);
                    errors++;
                    totalErrors++;
                    errorIndexs.Add(charIndex);
                    this.player.PlayErrorSound();
                }
                else
                {
                    lcounter.AddcorrectLetter(letter);
                }

                // entries counts typed characters and is not lowered by backspace.
                charIndex++;
                entries++;
            }
            
            //update current stats
            CurrentStats.Errors = errors;
            CurrentStats.CorrectedErrors = correctedErrors;
            // errors already counts the corrected mistakes, since it never goes down.
            CurrentStats.TotalErrors = errors;

            //update meters
            meter.Errors = errorIndexs.Count;
            // The meter gets uncorrected errors and all errors separately.
            meter.TotalErrors = errors;
            meter.Entries = entries;

            // Percentage of text reached: 40 of 160 characters gives 25.
            CurrentStats.Progress = ((double)charIndex / lesson.LessonText.Length) * 100;
            UpdateStatsValues();

            // At the end of the text NextCharacter keeps its last value instead of reading past
            // the end.
            NextCharacter = charIndex < lesson.LessonText.Length ? lesson.LessonText[charIndex] : NextCharacter;


            // The lesson ends as soon as the index reaches the end, whether or not the last
            // character was right; newlines and carriage returns never move the index.
            if (charIndex == lesson.LessonText.Length)
            {
                player.PlayEndSound();
                FinishLesson();
            }
        }

        /// <summary>
        /// pause a the current lesson
        /// </summary>
        public void Pause()
        {
            // Stopping keypressTime keeps the pause out of the next letter's time.
            meter.Pause();
            keypressTime.Stop();
            paused = true;
            timer.Stop();
        }

        /// <summary>
        /// resumes a paused lesson
        /// </summary>
        public void Resume()
        {
            meter.Resume();
            keypressTime.Start();
            paused = false;
            timer.Start();
        }        

        /// <summary>
        /// resets the lesson stats
        /// </summary>
        public void Reset()
        {
            // Clears only per-lesson counters; totalErrors, totalStrokes and Finished keep their
            // values. Resetting keypressTime also stops it.
            this.correctedErrors = 0;
            this.errorIndexs.Clear();

            this.entries = charIndex = strokes = errors = 0;
            keypressTime.Reset();
            this.inputText = "";
            paused = false;
        }

        /// <summary>
        /// starts a current lesson
        /// </summary>
        public void Start()
        {
            meter.Start();
            keypressTime.Start();
            timer.Start();
        }

        /// <summary>
        /// stops a current lesson
        /// </summary>
        public void Stop()
        {
            // Stop ends with Reset, so the lesson's counters are lost once it runs; FinishLesson
            // copies them out before calling it.
            meter.Stop();
            timer.Stop();
            keypressTime.Stop();
            Reset();
        }
        
        char nextCharacter;

        public bool IsPaused
        {
            get { return this.paused; }
        }

        /// <summary>
        /// holds the next character to be typed
        /// </summary>
        public char NextCharacter
        {
            get { return nextCharacter; }
            set { nextCharacter = value; }
        }
    }
}
