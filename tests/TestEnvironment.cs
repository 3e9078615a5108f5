using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using CareTaker;
using T3Models;
using T3ViewModels;
using Xunit;

namespace CalviVel.Tests
{
    /// <summary>
    /// Points the application-data folder (XDG_CONFIG_HOME under Mono) at a fresh temporary
    /// folder before DataConnection is first used, and runs from the test output folder, where
    /// the shipped data/ and sounds/ lie. Every test class joins this one collection, so the
    /// models' static state is never used by two tests at once.
    /// </summary>
    public class TestEnvironment
    {
        public static readonly string Home = NewHome();

        public TestEnvironment()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string NewHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "calvivel-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            return home;
        }
    }

    [CollectionDefinition("models")]
    public class ModelsCollection : ICollectionFixture<TestEnvironment>
    {
    }

    /// <summary>
    /// The steps the program's windows take, done through the same view models.
    /// </summary>
    public static class Program
    {
        public const string MainUser = "ann";

        /// <summary>
        /// A start, the main student's sign-up the first time, and the main student's login, with
        /// the sound switched off as a user would.
        /// </summary>
        public static void SignIn()
        {
            Checker.ReWriteMissingResources();
            if (!StudentViewModel.UsernameExist(MainUser))
            {
                Register("Ann Smith", MainUser);
            }
            Select(MainUser);
            new SettingsVm().SoundOn = false;
        }

        /// <summary>
        /// Signs a new student up as the sign-up window does, and waits for the worker thread.
        /// </summary>
        public static void Register(string name, string username)
        {
            Student.CurrentStudent = null;
            var vm = new StudentViewModel { Name = name, UserName = username, Gender = "1", DOB = "3/4/2001" };
            var registered = new ManualResetEventSlim();
            vm.OnSuccessfullyRegistered += registered.Set;
            vm.RegisterStudentCommand.Execute(null);
            Assert.True(registered.Wait(TimeSpan.FromSeconds(30)));
        }

        public static void Select(string username)
        {
            new LoginViewModel { Selected = StudentViewModel.GetStudents().Single(s => s.Username == username) };
        }

        public static LessonViewModel OpenLesson(string name)
        {
            var vm = new LessonViewModel();
            vm.LessonOptions.IsUserDefined = true;
            vm.Selected = name;
            vm.SelectLessonCommand.Execute(null);
            return vm;
        }

        /// <summary>
        /// Types the lesson shown, key by key as the display hands them on: the second key wrong
        /// and left so, the third wrong, erased by backspace and typed again, and the last key
        /// after more than a second, once the meter has computed its figures.
        /// </summary>
        public static void TypeLesson(LessonViewModel vm)
        {
            string text = vm.LessonText;
            for (int i = 0; i < text.Length; i++)
            {
                if (i == text.Length - 1)
                {
                    Thread.Sleep(1300);
                }
                if (i == 1)
                {
                    vm.InputKey('#');
                    continue;
                }
                if (i == 2)
                {
                    vm.InputKey('#');
                    vm.InputKey('\b');
                }
                vm.InputKey(text[i]);
            }
        }

        /// <summary>
        /// Runs the callback as a new start of the program: in its own AppDomain, so that the
        /// models' static state is built anew, over the given application-data folder.
        /// </summary>
        public static void InNewStart(string home, CrossAppDomainDelegate callback, params Tuple<string, object>[] data)
        {
            string before = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            AppDomain domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                foreach (var item in data)
                {
                    domain.SetData(item.Item1, item.Item2);
                }
                domain.DoCallBack(callback);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", before);
            }
        }

        /// <summary>
        /// Reads the database on a connection of its own, so the models' shared command is left
        /// as it is.
        /// </summary>
        public static List<object[]> Query(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var connection = new SQLiteConnection(DataConnection.ConnectionString))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
