using System;
using System.IO;
using Utility;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        private static readonly string Folder = Path.GetDirectoryName(typeof(Settings).Assembly.Location);
        private static readonly string File_ = Path.Combine(Folder, "ToDoSettings.txt");

        /// <summary>
        /// Load prefixes the folder each time it runs, so each read-back runs in a fresh domain.
        /// </summary>
        private static string LoadInFreshDomain()
        {
            // The setup information is copied, so the new domain uses the same base folder and
            // finds the same assemblies and settings file.
            AppDomain domain = AppDomain.CreateDomain("settings", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack is given a static method, and the result comes back as a plain string
                // through the domain's data slots.
                domain.DoCallBack(ReadChoices);
                return (string)domain.GetData("choices");
            }
            finally
            {
                // The domain is unloaded in finally, so a failing Load does not leave it loaded.
                AppDomain.Unload(domain);
            }
        }

        private static void ReadChoices()
        {
            Settings.Load();
            // The order is seven choices, then whether the icon loaded and whether the notes path
            // lies under Folder. The default delete-days value reads as -1.
            AppDomain.CurrentDomain.SetData("choices", string.Join(",", Settings.HideActionsUntilStartDate, Settings.CreateExtraAlerts,
                Settings.ShowAlertsOnStartup, Settings.DeleteDoneActions, Settings.ConfirmOnDelete, Settings.AlertTodaysActions,
                Settings.MinimizeToSystemTray, Settings.TodoIcon != null, Settings.NotesFile.StartsWith(Folder)));
        }

        [Fact]
        public void LoadWithoutSettingsFileGivesDefaults()
        {
            File.Delete(File_);
            Assert.Equal("False,True,False,-1,False,False,False,True,True", LoadInFreshDomain());
        }

        [Fact]
        public void SaveWritesTheSevenChoicesThatLoadReadsBack()
        {
            Ui.Run(() =>
            {
                Settings.HideActionsUntilStartDate = true;
                Settings.CreateExtraAlerts = false;
                Settings.ShowAlertsOnStartup = true;
                Settings.DeleteDoneActions = 9;
                Settings.ConfirmOnDelete = true;
                Settings.AlertTodaysActions = true;
                Settings.MinimizeToSystemTray = true;
                Assert.True(Settings.Save());
            });
            // There is one line for each choice; the icon and the notes path are not written.
            Assert.Equal(7, File.ReadAllLines(File_).Length);
            Assert.Equal("True,False,True,9,True,True,True,True,True", LoadInFreshDomain());
        }

        [Fact]
        public void SaveReturnsFalseWhenTheFileCannotBeWritten()
        {
            File.Delete(File_);
            // A directory with the file's name makes the write fail, so Save must return false
            // instead of throwing.
            Directory.CreateDirectory(File_);
            try
            {
                bool saved = true;
                Ui.Run(() => saved = Settings.Save());
                Assert.False(saved);
            }
            finally
            {
                Directory.Delete(File_);
            }
        }

        [Fact]
        public void LineWithUnknownKeyIsSkipped()
        {
            // The unknown colour key and the blank line change nothing, so only confirm (True) and
            // delete days (3) differ from the defaults.
            File.WriteAllLines(File_, new[] { "colour:blue", "", "confirm_delete:True", "delete_done_actions:3" });
            Assert.Equal("False,True,False,3,True,False,False,True,True", LoadInFreshDomain());
        }
    }
}
