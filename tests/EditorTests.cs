/*
 * Tests the lesson and practice creator, editor and eraser view models against the shared test
 * database, and each test signs in first with Program.SignIn. Results are checked through
 * LessonNavigator, PracticeNavigator and Lesson.GetStudentLessons, so a change made by one view
 * model must show in the others at once. The "models" collection keeps these tests from running in
 * parallel with the other classes that share that database.
 */
using System.Linq;
using T3Models;
using T3ViewModels;
using Xunit;

namespace CalviVel.Tests
{
    [Collection("models")]
    public class EditorTests
    {
        static string[] Texts(string table, string column)
        {
            // Each text is trimmed and given one trailing space, the form in which the practice
            // view model shows texts: "  My own practice text." is shown as "My own practice text.
            // ".
            return Program.Query("select " + column + " from " + table).Select(r => r[0].ToString().Trim() + " ").ToArray();
        }

        [Fact]
        public void LessonsAreCreatedEditedAndDeleted()
        {
            Program.SignIn();
            var creator = new LessonCreator();
            string failure = null;
            bool created = false;
            creator.OnLessonCreateFailed += message => failure = message;
            creator.OnLessonCreated += () => created = true;

            // The created and failure flags are read right after Create, so both events are raised
            // before Create returns.
            creator.Create("Drill", "fjfj dkdk");
            Assert.True(created);
            Assert.Null(failure);
            Assert.Contains("Drill", LessonNavigator.GetNavigator().StudentLessonNames);
            creator.Create("Drill", "other text");
            Assert.Equal("Lesson name already exists. Please specify another name.", failure);
            Assert.Single(Lesson.GetStudentLessons(), l => l.Name == "Drill");

            // SelectEditCommand loads the text of the lesson selected at that moment; the save
            // writes to "Drill" even though Selected has moved on to "Home row", whose default
            // text stays as it was.
            var editor = new LessonEditor { Selected = "Drill" };
            Assert.True(editor.LessonExist);
            editor.SelectEditCommand.Execute(null);
            Assert.Equal("fjfj dkdk", editor.LessonText);
            editor.LessonText = "fjdk fjdk";
            editor.Selected = "Home row";
            Assert.True(editor.SaveEditCommand.CanExecute(null));
            editor.SaveEditCommand.Execute(null);
            Assert.Equal("fjdk fjdk", LessonNavigator.GetNavigator().QueryStudentLesson("Drill").LessonText);
            Assert.Equal("asdf jkl; asdf jkl; a sad lad asks dad", LessonNavigator.GetNavigator().QueryStudentLesson("Home row").LessonText);

            var eraser = new LessonEraser();
            // Deleting is disabled until a lesson is selected.
            Assert.False(eraser.DeleteLessonCommand.CanExecute(null));
            eraser.Selected = "Drill";
            eraser.DeleteLessonCommand.Execute(null);
            Assert.DoesNotContain("Drill", eraser.LessonsNames);
            Assert.DoesNotContain("Drill", LessonNavigator.GetNavigator().StudentLessonNames);
            Assert.DoesNotContain(Lesson.GetStudentLessons(), l => l.Name == "Drill");
        }

        [Fact]
        public void PracticesAreCreatedAndDeleted()
        {
            Program.SignIn();
            var creator = new PracticeCreator();
            var eraser = new PracticeEraser();
            bool created = false;
            string failure = null;
            creator.OnLessonCreated += () => created = true;
            creator.OnLessonCreateFailed += message => failure = message;
            creator.Create("Poem", "Roses are red.");
            Assert.True(created);
            Assert.Contains("Poem", PracticeNavigator.GetNavigator().GetPractices());
            Assert.Contains("Poem", PracticeNavigator.GetNavigator().StudentLessonNames);
            creator.Create("Poem", "Violets are blue.");
            Assert.Equal("Lesson name already exists. Please specify another name.", failure);
            Assert.Single(PracticeNavigator.GetNavigator().GetPractices(), n => n == "Poem");
            failure = null;
            // Practice names are checked only against practices: "Home row" is a lesson name, yet
            // it is accepted as a practice.
            Assert.Contains("Home row", LessonNavigator.GetNavigator().StudentLessonNames);
            creator.Create("Home row", "Sugar is sweet.");
            Assert.Null(failure);
            Assert.Contains("Home row", PracticeNavigator.GetNavigator().GetPractices());
            // Deleting and then creating again leaves a single "Home row" practice, not a
            // duplicate.
            eraser.Selected = "Home row";
            eraser.DeleteLessonCommand.Execute(null);
            creator.Create("Home row", "Sugar is sweet.");
            Assert.Null(failure);
            Assert.Single(PracticeNavigator.GetNavigator().GetPractices(), n => n == "Home row");

            new LessonCreator().Create("Scales", "asdf jkl;");
            new LessonEraser { Selected = "Scales" }.DeleteLessonCommand.Execute(null);
            // Creating and deleting a lesson leaves the practice eraser's list the same as the
            // navigator's practice names.
            Assert.Equal(PracticeNavigator.GetNavigator().GetPractices(), eraser.LessonsNames);
            creator.Create("Poem", "Violets are blue.");
            // "Poem" still exists, so the duplicate-name message is raised again.
            Assert.NotNull(failure);
            eraser.Selected = "Home row";
            eraser.DeleteLessonCommand.Execute(null);
            eraser.Selected = "Poem";
            Assert.Contains("Poem", eraser.LessonsNames);
            eraser.DeleteLessonCommand.Execute(null);
            Assert.DoesNotContain("Poem", PracticeNavigator.GetNavigator().GetPractices());
            Assert.DoesNotContain("Poem", PracticeNavigator.GetNavigator().StudentLessonNames);
        }

        [Fact]
        public void PracticeGivesMachineTextsAndTheStudentsOwn()
        {
            Program.SignIn();
            var vm = new PracticeViewModel { IsMachineGenerated = true };
            // Machine-generated practice draws its texts from the jokes, facts and quotes tables.
            var machineTexts = Texts("jokes", "joke").Concat(Texts("facts", "fact")).Concat(Texts("quotes", "quote")).ToList();
            for (int i = 0; i < 5; i++)
            {
                vm.NextLessonCommand.Execute(null);
                Assert.Contains(vm.LessonText, machineTexts);
            }

            new PracticeCreator().Create("Own words", "  My own practice text.");
            new PracticeCreator().Create("More words", "Another text.");
            // As the window's radio buttons do: the choice made, the other cleared.
            vm.IsUserDefined = true;
            vm.IsMachineGenerated = false;
            vm.LessonOptions.IsMachineGenerated = true;
            Assert.True(vm.PreviousLessonCommand.CanExecute(null));
            vm.NextLessonCommand.Execute(null);
            string shown = vm.LessonText;
            vm.NextLessonCommand.Execute(null);
            Assert.NotEqual(shown, vm.LessonText);
            vm.PreviousLessonCommand.Execute(null);
            Assert.Equal(shown, vm.LessonText);
            // With two own texts, one more Next moves to the other text if the one shown isn't "My
            // own practice text. ".
            if (vm.LessonText != "My own practice text. ")
                vm.NextLessonCommand.Execute(null);
            Assert.Equal("My own practice text. ", vm.LessonText);
            vm.InputKey('M');
            // One correct key in this 22-character text gives a progress of 100 / 22, about
            // 4.545455, compared to 6 decimal places.
            Assert.Equal(100.0 / vm.LessonText.Length, vm.CurrentStatistics.Progress, 6);

            new PracticeEraser { Selected = "Own words" }.DeleteLessonCommand.Execute(null);
            new PracticeEraser { Selected = "More words" }.DeleteLessonCommand.Execute(null);
            // With no own texts left, user-defined practice falls back to machine texts.
            vm.NextLessonCommand.Execute(null);
            Assert.Contains(vm.LessonText, machineTexts);
        }
    }
}
