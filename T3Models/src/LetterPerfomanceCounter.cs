using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace T3Models
{
    [Serializable]
    public class Letter
    {
        public char LetterChar { get; set; }
        public double AverageTime { get; set; }
        public int MistakeCount { get; set; }
        public int CorrectCount { get; set; }
        public int TotalEntries { get; set; }
        public long Time { get; internal set; }
    }
    /// <summary>
    /// This is the letter perfomance history for the student.
    /// It keeps track of all characters he typed and the time distribution for it.
    /// </summary>
    [Serializable]
    public class LetterPerfomanceCounter
    {
        public List<Letter> LetterList { get; set; }

        string path, username;
        /// <summary>
        /// Holds the loaded data; each public constructor reloads it and takes its LetterList, so
        /// counters for different students share whichever list was loaded last.
        /// </summary>
        private static LetterPerfomanceCounter loaded = new LetterPerfomanceCounter();
        /// <summary>
        /// Static, so the statistics files never hold a Random.
        /// </summary>
        static Random random = new Random();
        /// <summary>
        /// Intializes the path and tries to load the LetterPerfomanceCounter from a file
        /// </summary>
        public LetterPerfomanceCounter(string username)
        {
            this.path = Path.Combine(DataConnection.DataFolder, username + "stdLP.dat");
            this.username = username;
            LoadLetterPerfomance();
            // The list is shared with the static instance, so changes here show up there too.
            LetterList = loaded.LetterList;
        }
        private LetterPerfomanceCounter()
        {
            LetterList = new List<Letter>();
            // Only the lowercase letters a to z are tracked; other characters find no entry and
            // are not counted.
            foreach (var item in "abcdefghijklmnopqrstuvwxyz")
            {
                LetterList.Add(new Letter()
                {
                    AverageTime = 0,
                    Time = 0,
                    MistakeCount = 0,
                    TotalEntries = 0,
                    CorrectCount = 0,
                    LetterChar = item
                });
            }
        }
        /// <summary>
        /// Loads the perfomance counter from a file. If the file does not exist, a new one will be created
        /// </summary>
        private void LoadLetterPerfomance()
        {
            if(File.Exists(path))
            {
                DataContractSerializer formatter = new DataContractSerializer(typeof(LetterPerfomanceCounter));
                // Deserialize the counter.
                try
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        loaded = (LetterPerfomanceCounter)formatter.ReadObject(stream);
                    }
                    return;
                }
                catch
                {
                    // A file that cannot be read is replaced by fresh, all-zero counts, and the
                    // next save overwrites it.
                    loaded = new LetterPerfomanceCounter();
                    return;
                }
            }
            loaded = new LetterPerfomanceCounter();
        }
        /// <summary>
        /// This saves the LetterPerfomance of this student
        /// </summary>
        public void SaveLetterPerfomance()
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                DataContractSerializer formatter = new DataContractSerializer(typeof(LetterPerfomanceCounter));
                formatter.WriteObject(stream, this);
            }
        }
        /// <summary>
        /// This computes the letter with the greatest mistakes and returns it.
        /// If no letter was entered yet, a random one is picked
        /// </summary>
        /// <returns></returns>
        public Letter GetLeastAccurateLetter()
        {
            var newList = LetterList.Where(x => x.TotalEntries != 0).ToList();
            if (newList.Count > 0)
            {
                // Ranked by mistake ratio, not raw count; for example 2 of 4 (0.5) beats 3 of 10
                // (0.3). Ties go to the first in list order.
                var least = newList.Select(x => ((double)x.MistakeCount / x.TotalEntries)).Max();
                return newList.Where(l => ((double)l.MistakeCount / l.TotalEntries) == least).FirstOrDefault();
            }
            return LetterList[random.Next(0, LetterList.Count)];
        }
        /// <summary>
        /// This computes the letter with the longer average time and return it.
        /// If no letter was entered yet, a random one is picked
        /// </summary>
        /// <returns></returns>
        public Letter GetSlowestLetter()
        {
            var newList = LetterList.Where(x => x.TotalEntries != 0).ToList();
            if (newList.Count > 0)
            {
                // The highest average time is taken, so this is the slowest letter.
                var slowest = newList.Select(x => x.AverageTime).Max();
                return newList.Where(l => l.AverageTime == slowest).FirstOrDefault();
            }
            return LetterList[random.Next(0, LetterList.Count)];
        }
        /// <summary>
        /// This picks a random letter that has no entries yet.
        /// If every letter has entries, null is returned.
        /// </summary>
        /// <returns></returns>
        public Letter GetNoEntryLetter()
        {
            var newList = LetterList.Where(l => l.TotalEntries == 0).ToList();
            if (newList.Count > 0)
            {
                return newList[random.Next(0, newList.Count)];
            }
            return null;
        }

        public Letter GetLeastEntered()
        {
            // Letters never typed are left out, so this gives the least typed letter among those
            // seen; GetNoEntryLetter covers the untyped ones.
            var newList = LetterList.Where(l => l.TotalEntries > 0).ToList();
            if (newList.Count > 0)
            {
                var least = newList.Select(l => l.TotalEntries).Min();
                return newList.Where(l => l.TotalEntries == least).FirstOrDefault();
            }
            return LetterList[random.Next(0, LetterList.Count)];
        }
        /// <summary>
        /// This adds failure to the perfomance counter
        /// </summary>
        /// <param name="letter"></param>
        public void AddIncorrectCharacter(Letter letter)
        {
            // The caller's Letter is lowercased in place so it matches the lowercase entries.
            letter.LetterChar = Extensions.ToLower( letter.LetterChar);
            if (LetterList == null)
                LetterList = new List<Letter>();
            var l = LetterList.Where(x => x.LetterChar == letter.LetterChar).FirstOrDefault();
            if (l != null)
            {
                l.MistakeCount++;
                l.TotalEntries++;
            }
        }
        /// <summary>
        /// This adds success to the perfomance counter
        /// </summary>
        /// <param name="letter"></param>
        public void AddcorrectLetter(Letter letter)
        {
            letter.LetterChar = Extensions.ToLower(letter.LetterChar);
            if (LetterList == null)
                LetterList = new List<Letter>();
            var l = LetterList.Where(x => x.LetterChar == letter.LetterChar).FirstOrDefault();
            if (l != null)
            {
                //This if block computes the avaregeTime. It is okay if its not correct
                if (l.AverageTime != 0)
                    l.AverageTime = (l.AverageTime + letter.Time) / 2;
                else l.AverageTime = letter.Time;
                l.CorrectCount++;
                l.TotalEntries++;
            }
        }
        /// <summary>
        /// This returns the letter in the perfomance counter
        /// </summary>
        /// <param name="letter"></param>
        /// <returns></returns>
        public Letter GetLetter(char letter)
        {
            return LetterList.Where(x => x.LetterChar == letter).FirstOrDefault();
        }
    }
}
