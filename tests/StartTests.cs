/*
 * Tests starting with an empty data folder, signing up, locking, unlocking and deleting an
 * account, logging in, and what one start saves for the next. The first-start and sign-up tests
 * run through Program.InNewStart with a new home, so the data folder is missing at first.
 * WhatOneStartSavesTheNextReadsBack passes values to its second start as AppDomain data.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CareTaker;
using T3Models;
using T3ViewModels;
using Xunit;

namespace CalviVel.Tests
{
    [Collection("models")]
    public class StartTests
    {
        [Fact]
        public void FirstStartMakesTheDataFolderAndLeavesAnExistingDatabaseAlone()
        {
            Program.InNewStart(TestEnvironment.NewHome(), FirstStart);
        }

        static void FirstStart()
        {
            string folder = DataConnection.DataFolder;
            string database = Path.Combine(folder, "maindatabase.db");
            string dictionary = Path.Combine(folder, "words.dat");
            Assert.False(Directory.Exists(folder));
            Assert.True(Checker.CheckDataBaseExistence());
            Assert.True(Checker.CheckSoundsExistence());

            // ReWriteMissingResources creates the folder with a database that holds no students,
            // plus the word dictionary.
            Checker.ReWriteMissingResources();
            Assert.True(File.Exists(database));
            Assert.True(Checker.CheckDictionaryExistence());
            Assert.False(StudentViewModel.HasStudents());

            // Resources are written only where missing: an existing database file is left as it
            // is, even with "kept" as its content, while a deleted dictionary comes back.
            File.WriteAllText(database, "kept");
            File.Delete(dictionary);
            Checker.ReWriteMissingResources();
            Assert.Equal("kept", File.ReadAllText(database));
            Assert.True(File.Exists(dictionary));
        }

        [Fact]
        public void SignUpStoresTheStudentWithTablesAndDefaultLessons()
        {
            Program.InNewStart(TestEnvironment.NewHome(), SignUp);
        }

        static void SignUp()
        {
            // Before the data folder exists the account can't be stored: the failure is told, and
            // nobody becomes the current student.
            var failed = new StudentViewModel { Name = "Bob Jones", UserName = "bob", Gender = "0", DOB = "1/2/2003" };
            var told = new ManualResetEventSlim();
            failed.OnRegistrationFailed += message => told.Set();
            failed.RegisterStudentCommand.Execute(null);
            Assert.True(told.Wait(TimeSpan.FromSeconds(30)));
            Assert.Null(Student.CurrentStudent);

            Checker.ReWriteMissingResources();
            Assert.False(StudentViewModel.HasStudents());

            // The command can run only with a name, a username and a date of birth; " bob " is
            // stored trimmed as "bob", and the gender "0" is stored as "Male".
            var vm = new StudentViewModel { Name = "Bob Jones", UserName = " bob ", Gender = "0" };
            Assert.False(vm.RegisterStudentCommand.CanExecute(null));
            vm.DOB = "1/2/2003";
            Assert.True(vm.RegisterStudentCommand.CanExecute(null));
            var registered = new ManualResetEventSlim();
            vm.OnSuccessfullyRegistered += registered.Set;
            vm.RegisterStudentCommand.Execute(null);
            Assert.True(registered.Wait(TimeSpan.FromSeconds(30)));

            Assert.True(StudentViewModel.HasStudents());
            // Username lookup ignores case: "BOB" finds "bob".
            Assert.True(StudentViewModel.UsernameExist("BOB"));
            Student bob = StudentViewModel.GetStudents().Single();
            Assert.Equal("bob", bob.Username);
            Assert.Equal("Male", bob.Gender);
            // A new student starts at stage 1 and unlocked, with every default lesson in the same
            // order and three tables named after the username: bobHistory, bobLessons and
            // bobPractice.
            Assert.Equal(1, bob.Stage);
            Assert.False(bob.IsLocked);
            Assert.Equal(
                Program.Query("select name from defaultLessons").Select(r => r[0]),
                Lesson.GetStudentLessons().Select(l => l.Name));
            Assert.Equal(3, Program.Query("select name from sqlite_master where name in ('bobHistory', 'bobLessons', 'bobPractice')").Count);
        }

        [Fact]
        public void AccountLocksUnlocksAndDeletes()
        {
            Program.SignIn();
            Program.Register("Carl Young", "carl");
            // Both ways of counting students agree, and a Student built from a username reads that
            // student's row.
            Assert.Equal(StudentViewModel.GetStudents().Count, Student.GetStudentCount());
            Assert.Equal("Carl Young", new Student("carl").Name);
            Program.Select("carl");
            var vm = new StudentViewModel();
            // An unlocked account shows "Lock Account"; locking it with a password flips the
            // caption to "Unlock Account".
            Assert.Equal("Lock Account", vm.LockStatus);

            vm.LockAccount("secret");
            var login = new LoginViewModel();
            login.Selected = login.Users.Single(s => s.Username == "carl");
            Assert.True(login.IsAccountLocked);
            // The stored password doesn't contain the plain text, and CheckPassword is
            // case-sensitive.
            Assert.DoesNotContain("secret", login.StudentPassword);
            Assert.True(StudentAccount.CheckPassword(login.Selected, "secret"));
            Assert.False(StudentAccount.CheckPassword(login.Selected, "Secret"));
            Assert.Equal("Unlock Account", vm.LockStatus);

            vm.UnlockAccount();
            // Selecting the student read again shows the account unlocked.
            login.Selected = StudentViewModel.GetStudents().Single(s => s.Username == "carl");
            Assert.False(login.IsAccountLocked);

            // Deleting removes the student's row, every table whose name starts with "carl" and
            // the letter file carlstdLP.dat, raises OnUserDeleted and clears the current student;
            // other students stay.
            new LetterPerfomanceCounter("carl").SaveLetterPerfomance();
            string letters = Path.Combine(DataConnection.DataFolder, "carlstdLP.dat");
            Assert.True(File.Exists(letters));
            bool deleted = false;
            vm.OnUserDeleted += () => deleted = true;
            vm.DeleteStudentCommand.Execute(null);
            Assert.True(deleted);
            Assert.Null(Student.CurrentStudent);
            Assert.False(StudentViewModel.UsernameExist("carl"));
            Assert.Empty(Program.Query("select name from sqlite_master where name like 'carl%'"));
            Assert.False(File.Exists(letters));
            Assert.True(StudentViewModel.UsernameExist(Program.MainUser));
        }

        [Fact]
        public void LoginListsTheStudentsAndMakesTheSelectedOneCurrent()
        {
            Program.SignIn();
            // Clearing the current student first shows that selecting a user in LoginViewModel is
            // what makes that user current, and that login stays disabled until a user is
            // selected.
            Student.CurrentStudent = null;
            var login = new LoginViewModel();
            Assert.Equal(StudentViewModel.GetStudents().Select(s => s.Username), login.Users.Select(s => s.Username));
            Assert.False(login.LoginCommand.CanExecute(null));

            Student ann = login.Users.Single(s => s.Username == Program.MainUser);
            login.Selected = ann;
            Assert.Same(ann, Student.CurrentStudent);
            Assert.False(login.IsAccountLocked);
            Assert.True(login.LoginCommand.CanExecute(null));
        }

        [Fact]
        public void WhatOneStartSavesTheNextReadsBack()
        {
            Program.SignIn();
            var lessons = Program.OpenLesson("Home row");
            Program.TypeLesson(lessons);
            lessons.NextLessonCommand.Execute(null);
            var practice = new PracticeViewModel { IsUserDefined = true };
            // "Any" is saved and read back as GenerationBase.Random, and the practice mode is read
            // back as UD.
            new LessonOptions { GenerationBase = "Any" };
            // What the main window does on closing.
            lessons.SaveLessonProgress();
            practice.SaveLessonProgress();
            SettingsVm.SaveSettings();
            HistoryVM.RegisterHistory();
            int entries = new LetterPerfomanceCounter(Program.MainUser).GetLetter('s').TotalEntries;
            Assert.True(entries > 0);

            // The lesson name and letter count reach the next start as AppDomain data, which
            // NextStart reads with GetData.
            Program.InNewStart(TestEnvironment.Home, NextStart,
                Tuple.Create("lesson", (object)lessons.LessonName), Tuple.Create("entries", (object)entries));
        }

        static void NextStart()
        {
            Program.SignIn();
            Assert.Equal(GenerationBase.Random, Options.GetSettings().GenerationBase);
            Assert.Equal(LessonMode.UserDefined, Options.GetSettings().LessonMode);
            Assert.Equal(PracticeNavigator.PracticeMode.UD, PracticeNavigator.GetNavigator().Mode);
            var lessons = new LessonViewModel();
            // The next start opens the lesson reached by Next before saving, keeps the letter
            // counts, and shows a single history row.
            Assert.Equal(AppDomain.CurrentDomain.GetData("lesson"), lessons.LessonName);
            Assert.Equal(AppDomain.CurrentDomain.GetData("entries"),
                new LetterPerfomanceCounter(Program.MainUser).GetLetter('s').TotalEntries);
            Assert.Single(new HistoryVM().HistoryItems);
        }
    }
}
