/*
 * Tests that settings made through LessonOptions and Options are saved by SettingsVm and loaded
 * back, and that a suggestion whose mail isn't sent is kept in the comments table. Both tests sign
 * in first and share the "models" database.
 */
using System;
using System.Threading;
using CareTaker;
using T3Models;
using T3ViewModels;
using Xunit;

namespace CalviVel.Tests
{
    [Collection("models")]
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsLoadBack()
        {
            Program.SignIn();
            var options = new LessonOptions { IsMachineGenerated = true, GenerationBase = "Least Accurate" };
            Assert.False(new SettingsVm().SoundOn);
            options.IsUserConfig = true;
            Options.GetSettings().LessonFontSize = 18;
            SettingsVm.SaveSettings();

            // LessonOptions setters change Options.GetSettings() at once, so the change is seen
            // before any save; LoadSettings then puts back what SaveSettings stored.
            options.GenerationBase = "Slowest";
            options.IsUserDefined = true;
            Assert.Equal(GenerationBase.Slowest, Options.GetSettings().GenerationBase);
            SettingsVm.LoadSettings();

            Assert.Equal(LessonMode.MachineGenerated, Options.GetSettings().LessonMode);
            Assert.Equal(GenerationBase.LeastAccurate, Options.GetSettings().GenerationBase);
            Assert.False(Options.GetSettings().SoundOn);
            Assert.True(Options.GetSettings().IsUserConfig);
            Assert.Equal(18, Options.GetSettings().LessonFontSize);
            // Puts the user-defined mode back and saves it, so that other tests start from it.
            new LessonOptions { IsUserDefined = true };
            SettingsVm.SaveSettings();
        }

        [Fact]
        public void UnsentSuggestionIsStored()
        {
            Program.SignIn();
            var vm = new SuggestViewModel { Email = "ann@localhost", Subject = "Sounds", Comment = "More lessons, please." };
            string message = null;
            var submitted = new ManualResetEventSlim();
            vm.OnSubmited += m => { message = m; submitted.Set(); };
            // The command reports through OnSubmited, possibly from another thread, so the test
            // waits up to 120 seconds for the message.
            vm.SubmitCommentCommand.Execute(null);

            Assert.True(submitted.Wait(TimeSpan.FromSeconds(120)));
            Assert.StartsWith("The mail was not successfully submited", message);
            // The stored comment row keeps the username, address and subject given.
            var row = Assert.Single(Program.Query("select username, email, subject from comments where comment = @p0", "More lessons, please."));
            Assert.Equal(new object[] { Program.MainUser, "ann@localhost", "Sounds" }, row);

            // A comment that can't be stored fails, and the database still answers after it.
            Program.Query("alter table comments rename to keptComments");
            // RegisterComment throws while the table has another name; renaming it back afterwards
            // leaves the table in place for later tests.
            Assert.ThrowsAny<Exception>(() => Checker.RegisterComment("ann@localhost", "Sounds", "Louder.", Program.MainUser));
            Assert.True(StudentViewModel.HasStudents());
            Program.Query("alter table keptComments rename to comments");
        }
    }
}
