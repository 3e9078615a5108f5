using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace T3Models
{
    [Serializable]
    public class LessonGenerator
    {
        /// <summary>
        /// Index into characters for the back button; it points just past the letter of the lesson
        /// shown.
        /// </summary>
        private int charCount;

        /// <summary>
        /// a lesson containing a specific lesson text
        /// </summary>
        public Lesson CurrentLesson { get; set; }

        /// <summary>
        /// holds user data
        /// </summary>
        StudentPerfomanceCounter stdPerf = StudentPerfomanceCounter.GetStudentPerfomanceCounter();

        Random random = new Random();

        List<char> characters = new List<char>();

        /// <summary>
        /// initializes a new instance of LessonGenerator object
        /// </summary>
        public LessonGenerator()
        {
            CurrentLesson = new Lesson();
        }

        /// <summary>
        /// returns a lesson specific to a letter
        /// </summary>
        /// <param name="letter">the letter to generate a lesson for</param>
        /// <param name="lessonLength">the length of the lesson</param>
        /// <param name="wordMax">the longest word allowed in the lesson</param>
        /// <returns></returns>
        public Lesson GenerateLessonFromDictionary(char letter,int lessonLength=160, int wordMax=7)
        {
            String word = "";
            List<String> words = new List<String>();
            //reads from a dictionary file located at data/words.dat
            using (StreamReader sr = new StreamReader(Path.Combine(DataConnection.DataFolder, "words.dat")))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    word = line.ToLower();
                    // For 'q' the frequency filter is skipped, since words with q are rare; the
                    // length check uses the original line.
                    if (letter == 'q')
                    {
                        if (word.Contains(letter) && line.Length < wordMax)
                        {
                            words.Add(line);
                        }
                        continue;
                    }

                    if (word.Contains(letter) && word.Length < wordMax)
                    {
                        //chooses words with a high frequency of
                        //of appearence so that the student will have
                        //a good practise
                        int x = 0;
                        foreach (var item in line)
                        {
                            if (item == letter)
                            {
                                x++;
                            }
                        }
                        // Words where the letter is over 40% of the characters are always taken,
                        // e.g. 2 of 4 letters.
                        if ((double)x / line.Length > 0.4)
                        {
                            words.Add(line.Trim());
                        }
                        else if (line[0] == letter.ToUpper() && random.Next(0, 10) == 2)
                        {
                            // Some 'j' words are lowercased, one time in five, so both cases
                            // appear.
                            if (letter == 'j' && random.Next(0, 5) == 2)
                            {
                                line = line.ToLower();
                            }
                            words.Add(line.Trim());
                        }

                    }
                }

                //pick words randomly from the list of words created
                //above
                List<String> finalList = new List<string>();

                // Words under four letters are glued in pairs to add short bursts, when there are
                // any.
                var smallWords = words.Where(x => x.Length < 4).ToList();
                // If no word matched, words is empty and Random.Next(0, 0) gives 0, so words[0]
                // throws.
                for (int i= 0; i< lessonLength;)
                {
                    var pos = this.random.Next(0, words.Count);
                    var currentword = words[pos];
                    if (smallWords.Count > 0 && this.random.Next(0, 3) == 1)
                    {
                        finalList.Add(smallWords[this.random.Next(0, smallWords.Count)]+
                            smallWords[this.random.Next(0, smallWords.Count)]);
                    }
                    finalList.Add(currentword.Trim());
                    // Length plus one counts the joining space, so the text reaches about
                    // lessonLength characters.
                    i += currentword.Length + 1;
                }

                //join the words in the list together and
                //return a lesson object containing the lesson text 
                CurrentLesson.LessonText = finalList.Aggregate((a, b) => a + " " + b);
                // The lesson is named after the letter in capitals.
                CurrentLesson.Name = letter.ToUpper().ToString();
            }
            return CurrentLesson;
        }

        /// <summary>
        /// Gets a lesson containing a character that the user
        /// doesn't type well
        /// </summary>
        /// <returns>returns a newly generated lesson</returns>
        public Lesson NextLesson()
        {
            Func<Letter> func = null;
            // The chosen base names the rule; Random picks one of cases 1 to 3 (the upper bound
            // is exclusive).
            var gBase = Options.GetSettings().GenerationBase;
            switch (gBase == GenerationBase.LeastAccurate ? 1 : gBase == GenerationBase.Slowest ? 3
                : gBase == GenerationBase.LeastEntered ? 4 : random.Next(1, 4))
            {
                case 1:
                    func = stdPerf.LetterStats.GetLeastAccurateLetter;
                    break;
                case 2:
                    func = stdPerf.LetterStats.GetNoEntryLetter;
                    break;
                case 3:
                    func = stdPerf.LetterStats.GetSlowestLetter;
                    break;
                case 4:
                    func = stdPerf.LetterStats.GetLeastEntered;
                    break;
                default:
                    break;
            }

            //fetch the letter from the list of letter
            var letter = func();
            // A null letter from the chosen stat falls back to the least accurate letter.
            if (letter == null)
            {
                letter = stdPerf.LetterStats.GetLeastAccurateLetter();
            }

            //convert it to a character and generate a lesson from a dictionary file
            //located at fileFolder/words.dat
            char ch = letter.LetterChar;
            characters.Add(ch);
            charCount++;
            return GenerateLessonFromDictionary(ch);
        }

        /// <summary>
        /// gets the previous lesson generated from (back button)
        /// </summary>
        public Lesson PreviousLesson()
        {
            // Steps back to the letter before the one just shown; at the start it stays at the
            // current lesson.
            if (charCount > 1)
            {
                charCount--;
                return GenerateLessonFromDictionary(characters[charCount - 1]);
            }
            return CurrentLesson;
        }


        /// <summary>
        /// gets the current lesson.
        /// </summary>
        /// <returns></returns>
        public Lesson GetCurrentLesson()
        {
            return CurrentLesson;
        }
    }
}
