/*
 * Checks how LetterPerfomanceCounter ranks letters by mistake ratio and by entry count, using a
 * counter made for the name "ranking".
 */
using T3Models;
using Xunit;

namespace CalviVel.Tests
{
    [Collection("models")]
    public class LetterStatisticsTests
    {
        [Fact]
        public void LeastAccurateLetterIsRankedByMistakeRatioAndLeastEnteredSkipsUntypedLetters()
        {
            var counter = new LetterPerfomanceCounter("ranking");
            // 'a': 2 mistakes in 4 entries (0.5); 'b': 3 mistakes in 10 entries (0.3).
            for (int i = 0; i < 2; i++)
            {
                counter.AddIncorrectCharacter(new Letter { LetterChar = 'a' });
                // The capital 'A' counts toward 'a', which is why 'a' ends with 4 entries.
                counter.AddcorrectLetter(new Letter { LetterChar = 'A' });
            }
            for (int i = 0; i < 3; i++)
                counter.AddIncorrectCharacter(new Letter { LetterChar = 'b' });
            for (int i = 0; i < 7; i++)
                counter.AddcorrectLetter(new Letter { LetterChar = 'b' });

            Assert.Equal('a', counter.GetLeastAccurateLetter().LetterChar);
            Assert.Equal(4, counter.GetLetter('a').TotalEntries);
            // With 4 entries, 'a' is entered less often than 'b' with 10; GetNoEntryLetter returns
            // a letter never typed, so it is neither of them.
            Assert.Equal('a', counter.GetLeastEntered().LetterChar);
            var untyped = counter.GetNoEntryLetter().LetterChar;
            Assert.NotEqual('a', untyped);
            Assert.NotEqual('b', untyped);
        }
    }
}
