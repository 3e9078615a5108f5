/*
 * Tests the lesson view model from end to end. It types a lesson through Program.TypeLesson and
 * reads its statistics, history row and per-letter mistakes. It also moves through own, tutor and
 * machine lessons, pauses and reloads a lesson, and merges history sessions for one day. Checks
 * that need an untouched data folder run through Program.InNewStart with a new home.
 */
using System;
using System.Globalization;
using System.Linq;
using T3Models;
using T3ViewModels;
using Xunit;

namespace CalviVel.Tests
{
    [Collection("models")]
    public class LessonTests
    {
        static int Mistakes(char letter)
        {
            return new LetterPerfomanceCounter(Program.MainUser).GetLetter(letter).MistakeCount;
        }

        [Fact]
        public void TypingALessonGivesItsStatisticsHistoryRowAndLetterStatistics()
        {
            Program.SignIn();
            var vm = Program.OpenLesson("Home row");
            string text = vm.LessonText;
            Assert.Equal("asdf jkl; asdf jkl; a sad lad asks dad", text);
            int sBefore = Mistakes('s'), dBefore = Mistakes('d');
            bool finished = false;
            vm.LessonFinished += () => finished = true;

            Program.TypeLesson(vm);

            Assert.True(finished);
            var stats = vm.LessonStatistics;
            int entries = text.Length;
            // The 38-character text had two mistakes, one of them corrected, so strokes are 38 + 2
            // = 40, Accuracy is round(37 × 100 / 38) = 97 and TrueAccuracy is round(36 × 100 / 38)
            // = 95.
            Assert.Equal(1, stats.Errors);
            Assert.Equal(2, stats.TotalErrors);
            Assert.Equal(1, stats.CorrectedErrors);
            Assert.Equal(text.Length + 2, stats.Strokes);
            Assert.Equal(Math.Round((entries - 1) * 100.0 / entries), stats.Accuracy);
            Assert.Equal(Math.Round((entries - 2) * 100.0 / entries), stats.TrueAccuracy);
            // The figures of the meter's tick about a second in: net words and all characters a
            // minute.
            Assert.InRange(stats.CPMSpeed, entries * 60 * 0.8, entries * 60 * 1.02);
            // entries / 5 is whole-number division, 38 / 5 = 7, minus 1 gives 6; if CPM is 2280
            // (38 characters in one second), the lesson took 1/60 minute and Speed is 6 × 60 =
            // 360, within 2.
            double minutes = entries / stats.CPMSpeed;
            Assert.InRange(stats.Speed, (entries / 5 - 1) / minutes - 2, (entries / 5 - 1) / minutes + 2);
            // After one lesson, the average CPM is that lesson's CPM.
            Assert.Equal(stats.CPMSpeed, vm.AverageStatistics.AverageCPMSpeed);

            // Row 0 of the current history is this lesson; column 6 holds 2, the same figure as
            // TotalErrors.
            var row = new HistoryVM().CurrentHistoryItems[0];
            Assert.Equal("Home row", row[0]);
            Assert.Equal(stats.Speed.ToString(), row[1]);
            Assert.Equal(stats.CPMSpeed.ToString(), row[2]);
            Assert.Equal("2", row[6]);

            // The lesson's mistakes add one each to the counts for 's' and 'd'.
            Assert.Equal(sBefore + 1, Mistakes('s'));
            Assert.Equal(dBefore + 1, Mistakes('d'));
        }

        [Fact]
        public void NavigationMovesThroughOwnTutorAndMachineLessons()
        {
            Program.SignIn();
            var vm = Program.OpenLesson("Home row");
            var names = vm.LessonsNames;
            // names.Count presses of Previous leave the view on names[0], so Next shows names[1].
            for (int i = 0; i < names.Count; i++)
                vm.PreviousLessonCommand.Execute(null);
            vm.NextLessonCommand.Execute(null);
            Assert.Equal(names[1], vm.LessonName);
            vm.NextLessonCommand.Execute(null);
            Assert.Equal(names[2], vm.LessonName);
            vm.PreviousLessonCommand.Execute(null);
            Assert.Equal(names[1], vm.LessonName);

            // Tutor lessons are named "Stage N - ..."; Next moves up one stage and stores the new
            // stage for the student at once.
            vm.LessonOptions.IsTutorDefined = true;
            int stage = Student.CurrentStudent.Stage;
            vm.NextLessonCommand.Execute(null);
            Assert.StartsWith("Stage " + (stage + 1) + " -", vm.LessonName);
            Assert.Equal(stage + 1, StudentViewModel.GetStudents().Single(s => s.Username == Program.MainUser).Stage);
            // Going back a stage keeps the navigator's current lesson in step, and going forward
            // again lands on the stored stage rather than one past it.
            Assert.True(vm.PreviousLessonCommand.CanExecute(null));
            vm.PreviousLessonCommand.Execute(null);
            Assert.StartsWith("Stage " + stage + " -", vm.LessonName);
            Assert.Equal(vm.LessonName, LessonNavigator.GetNavigator().GetCurrentLesson().Name);
            vm.NextLessonCommand.Execute(null);
            Assert.StartsWith("Stage " + (stage + 1) + " -", vm.LessonName);
            Assert.Equal(stage + 1, StudentViewModel.GetStudents().Single(s => s.Username == Program.MainUser).Stage);
            // SQLite returns integers as long, hence the cast; Next is disabled at the last stage,
            // which ends the loop there.
            long lastStage = (long)Program.Query("select max(stage) from lessons")[0][0];
            while (vm.NextLessonCommand.CanExecute(null))
                vm.NextLessonCommand.Execute(null);
            Assert.StartsWith("Stage " + lastStage + " -", vm.LessonName);
            Assert.Equal(vm.LessonName, LessonNavigator.GetNavigator().GetCurrentLesson().Name);
            Assert.Equal(lastStage, StudentViewModel.GetStudents().Single(s => s.Username == Program.MainUser).Stage);

            // A machine lesson is named by one capital letter found in its text, has no previous
            // lesson, and highlights its first character.
            vm.LessonOptions.IsMachineGenerated = true;
            Assert.False(vm.PreviousLessonCommand.CanExecute(null));
            vm.NextLessonCommand.Execute(null);
            Assert.Matches("^[A-Z]$", vm.LessonName);
            Assert.Contains(vm.LessonName.ToLower(), vm.LessonText.ToLower());
            Assert.Equal(vm.LessonText[0], vm.Highlighted);

            foreach (char letter in "abcdefghijklmnopqrstuvwxyz")
            {
                // Generating straight from the dictionary works for every letter a to z, with the
                // letter upper-cased as the lesson name.
                Lesson lesson = new LessonGenerator().GenerateLessonFromDictionary(letter);
                Assert.Equal(letter.ToString().ToUpper(), lesson.Name);
                Assert.Contains(letter.ToString(), lesson.LessonText.ToLower());
            }

            // Runs with a new home, so the tutor lesson is read before any navigation has
            // happened.
            Program.InNewStart(TestEnvironment.NewHome(), TutorLessonStaysBeforeAnyNavigation);
        }

        static void TutorLessonStaysBeforeAnyNavigation()
        {
            Program.SignIn();
            // The new LessonOptions object is dropped at once; setting IsTutorDefined changes the
            // shared settings that the view model then reads.
            new LessonOptions { IsTutorDefined = true };
            var vm = new LessonViewModel();
            for (int i = 0; i < 5; i++)
                Assert.Equal(vm.LessonName, LessonNavigator.GetNavigator().GetCurrentLesson().Name);
        }

        [Fact]
        public void LeastAccurateBaseBuildsEachGeneratedLessonAroundTheLeastAccurateLetter()
        {
            Program.SignIn();
            var vm = Program.OpenLesson("Home row");
            Program.TypeLesson(vm);
            // Least accurate means the highest mistake ratio; after this lesson, every generated
            // lesson is built around that letter, six times in a row.
            char least = new LetterPerfomanceCounter(Program.MainUser).GetLeastAccurateLetter().LetterChar;

            vm.LessonOptions.GenerationBase = "Least Accurate";
            vm.LessonOptions.IsMachineGenerated = true;
            for (int i = 0; i < 6; i++)
            {
                vm.NextLessonCommand.Execute(null);
                Assert.Equal(least.ToString().ToUpper(), vm.LessonName);
            }
        }

        [Fact]
        public void PauseResumesAndReloadStartsTheLessonAgain()
        {
            Program.SignIn();
            var vm = Program.OpenLesson("Top row");
            vm.InputKey('q');
            vm.InputKey('w');
            Assert.True(vm.IsRunning);

            // The pause command toggles its label between "Pause" and "Resume" and stops the
            // lesson; typing a key while paused resumes it.
            vm.PauseLessonCommand.Execute(null);
            Assert.Equal("Resume", vm.PauseLessonCommand.Label);
            Assert.False(vm.IsRunning);
            vm.PauseLessonCommand.Execute(null);
            Assert.Equal("Pause", vm.PauseLessonCommand.Label);
            Assert.True(vm.IsRunning);
            vm.PauseLessonCommand.Execute(null);
            vm.InputKey('e');
            Assert.Equal("Pause", vm.PauseLessonCommand.Label);
            // Three keys out of 38 characters give 3 × 100 / 38, about 7.894737.
            Assert.Equal(3 * 100.0 / vm.LessonText.Length, vm.CurrentStatistics.Progress, 6);

            string name = null;
            vm.LessonChanged += (lessonName, text) => name = lessonName;
            // Reload raises LessonChanged with the same name and starts over: one key gives 100 /
            // 38, and no errors remain.
            vm.ReloadLessonCommand.Execute(null);
            Assert.Equal("Top row", name);
            Assert.Equal("qwer uiop were your pretty tower quiet", vm.LessonText);
            vm.InputKey('q');
            Assert.Equal(100.0 / vm.LessonText.Length, vm.CurrentStatistics.Progress, 6);
            Assert.Equal(0, vm.CurrentStatistics.Errors);
        }

        [Fact]
        public void HistoryLogsTodayAndMergesASecondSession()
        {
            Program.SignIn();
            Program.TypeLesson(Program.OpenLesson("Bottom row"));
            string today = TDate.GetPresentDate().DateString;

            // Each registration adds the session's time again, so a second call doubles column 4,
            // while an equal speed leaves column 1 unchanged.
            HistoryVM.RegisterHistory();
            var first = new HistoryVM().HistoryItems.Single(r => r[0] == today);
            HistoryVM.RegisterHistory();
            var second = new HistoryVM().HistoryItems.Single(r => r[0] == today);

            double time = double.Parse(first[4], CultureInfo.InvariantCulture);
            Assert.True(time > 0);
            Assert.Equal(2 * time, double.Parse(second[4], CultureInfo.InvariantCulture), 6);
            Assert.Equal(first[1], second[1]);

            // A session at another speed weighs as much as each stored one.
            var stored = Program.Query("select averageSpeed, sessionsCount from annHistory where date = @p0", today).Single();
            // The stored average moves toward the new speed by the gap over the session count plus
            // one: a stored speed of 40 over 2 sessions and a new speed of 70 give 40 + 30 / 3 =
            // 50.
            double speed = (double)stored[0], sessions = (double)stored[1];
            History.AverageSpeed = speed + 30;
            HistoryVM.RegisterHistory();
            Assert.Equal(Math.Round(speed + 30 / (sessions + 1), 2),
                (double)Program.Query("select averageSpeed from annHistory where date = @p0", today).Single()[0], 6);
            // Minutes and seconds, and whole years between two dates.
            Assert.Equal(1.05, TDateConvetor.ConvertToMinutes(65));
            Assert.Equal(10, TDate.YearDifference("1/5/2020", "1/2/2010"));
            Assert.Equal(9, TDate.YearDifference("1/2/2020", "2/2/2010"));

            // A student whose history table is missing: the query fails, and the database still
            // answers after it.
            Program.Register("Dan Brown", "dan");
            Program.Query("drop table danHistory");
            Assert.ThrowsAny<Exception>(() => new HistoryVM());
            Assert.True(StudentViewModel.UsernameExist("dan"));
        }
    }
}
