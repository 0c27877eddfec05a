/*
 * Checks program-wide behaviour: what start-up creates, how the settings window saves and
 * discards, the start-up launch registry entry, the about window's texts, and the exit question.
 * Saved values are read back from the settings file with Saved, not from Settings.Instance in
 * memory, so each check proves the value was written to disk. Tests that change shared settings
 * put them back at the end, because the whole collection shares one settings object and one data
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalviVia.CE.App;
using DalviVia.CE.App.Data;
using DalviVia.CE.Reflection;
using DalviVia.CE.Windows;
using DalviVia.CE.Xml;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    [Collection("Data")]
    public class ProgramTests : IDisposable
    {
        public void Dispose()
        {
            Ui.StopAnswering();
        }

        private static Settings Saved()
        {
            // Loads a new Settings object from the file on disk, so the assertions see what was
            // saved rather than the in-memory instance.
            return XmlProvider.Load<Settings>(Path.Combine(DataFolder.Program, "Settings.xml"));
        }

        [Fact]
        public void StartUpMakesFoldersDatabasesRegistryKeysAndRecordsTheFirstStart()
        {
            Assert.NotNull(DataFolder.Path);
            // Start-up is expected to have created each of these folders under the program folder.
            foreach (var folder in new[] { "Data", "RawLog", "UnrecognizedRawLog", "Export", "Signatures", "Pictures" })
                Assert.True(Directory.Exists(Path.Combine(DataFolder.Program, folder)), folder);
            Assert.True(File.Exists(Path.Combine(DataFolder.Path, "licenses.sdf")));
            Assert.True(File.Exists(Path.Combine(DataFolder.Path, "groups.sdf")));
            Assert.False(Saved().IsFirstStart);
            // The ten-minute margin covers the start-up that ran before this test; a first start
            // recorded earlier would fail this check.
            Assert.True(Saved().FirstStartTime > DateTime.Now.AddMinutes(-10));
            using (var key = Registry.CurrentUser.OpenSubKey(DalviVia.CE.App.Data.Application.GetRegistryProductPath()))
                Assert.NotNull(key);
        }

        [Fact]
        public void SettingsAreSavedOnOkAndDiscardedOnCancel()
        {
            var main = new MainWindow(DataFolder.Application.ServiceLocator, null);
            main.Show();
            var manager = (WindowManager)DataFolder.Resolve<IWindowManager>();
            bool hideArrows = Settings.Instance.HideArrows;
            // Registers the configuration from the license provider's assembly; with it
            // registered, the settings window shows an Email Log tab.
            DalviVia.CE.App.Configuration.ConfigurationManager.Register(new VeriScanCE.App.Configuration());

            var window = new SettingsWindow(DataFolder.Application.ServiceLocator, main);
            window.Show();
            Assert.Contains("Email Log", Ui.Find<TabControl>(window, "tabControl").TabPages.Cast<TabPage>().Select(page => page.Text));
            Ui.Find<TextBox>(window, "txtEmails").Text = "door@example.com";
            Ui.Find<CheckBox>(window, "hideArrowsCheckBox").Checked = !hideArrows;
            Ui.Find<NumericUpDown>(window, "numericUpDownValidAge").Value = 19;
            // OK must close and dispose the window, return to the main window, and write all three
            // values to the file.
            Ui.Click(Ui.Find<Control>(window, "buttonOK"));
            Assert.Same(main, manager.CurrentWindow);
            Assert.True(window.IsDisposed);
            Assert.Equal(!hideArrows, Saved().HideArrows);
            Assert.Equal(19, Saved().ValidAge);
            Assert.Equal("door@example.com", Saved().Emails);

            window = new SettingsWindow(DataFolder.Application.ServiceLocator, main);
            window.Show();
            Assert.Equal(!hideArrows, Ui.Find<CheckBox>(window, "hideArrowsCheckBox").Checked);
            Ui.Find<CheckBox>(window, "hideArrowsCheckBox").Checked = hideArrows;
            // Cancel leaves both the in-memory value and the saved value as the earlier OK set
            // them.
            Ui.Click(Ui.Find<Control>(window, "buttonCancel"));
            Assert.Same(main, manager.CurrentWindow);
            Assert.Equal(!hideArrows, Settings.Instance.HideArrows);
            Assert.Equal(!hideArrows, Saved().HideArrows);

            // Restores the shared settings for later tests in the collection.
            Settings.Instance.HideArrows = hideArrows;
            Settings.Instance.ValidAge = 21;
            Settings.Instance.Save();
        }

        private static object Launch()
        {
            // OpenSubKey returns null for a missing key, and GetValue would then throw, so callers
            // make sure the init key exists first.
            using (var init = Registry.LocalMachine.OpenSubKey("init"))
                return init.GetValue("Launch105");
        }

        [Fact]
        public void OpenOnStartupWritesTheLaunchEntry()
        {
            Assert.NotNull(DataFolder.Path);
            // Makes sure the init key exists before Launch opens it.
            Registry.LocalMachine.CreateSubKey("init").Close();
            Settings.Instance.OpenOnSystemStartup = true;
            Settings.Instance.Save();
            // When the setting is on, the launch entry is the program's own executable in the
            // program folder; when off, it is a fixed different executable.
            Assert.Equal(Path.Combine(DataFolder.Program, "IdScanner.exe"), Launch());
            Settings.Instance.OpenOnSystemStartup = false;
            Settings.Instance.Save();
            Assert.Equal(@"\Windows\Startup1.exe", Launch());
        }

        private static T Attribute<T>() where T : Attribute
        {
            // Single throws unless the assembly carries exactly one attribute of type T.
            return (T)typeof(VeriScanCE.App.LicenseProvider).Assembly.GetCustomAttributes(typeof(T), false).Single();
        }

        [Fact]
        public void AboutShowsTheProductsAttributesUnregisteredAndOkCloses()
        {
            var manager = (WindowManager)DataFolder.Resolve<IWindowManager>();
            var main = new MainWindow(DataFolder.Application.ServiceLocator, null);
            main.Show();
            Ui.Click(Ui.Button(main, "About"));
            var about = (Control)manager.CurrentWindow;
            // The window type is checked by its name only.
            Assert.Equal("AboutWindow", about.GetType().Name);
            Func<string, string> text = name => Ui.Find<Label>(about, name).Text;
            // Each label is expected to show the matching assembly attribute of the license
            // provider's assembly.
            Assert.Equal(Attribute<AssemblyProductAttribute>().Product, text("labelProductName"));
            Assert.Equal(typeof(VeriScanCE.App.LicenseProvider).Assembly.GetName().Version.ToString(), text("labelVersion"));
            Assert.Equal("Unregistered", text("labelLicenseStatus"));
            Assert.Equal("", text("labelLicenseKey"));
            Assert.Equal(Attribute<AssemblyCompanyWebsiteAttribute>().Website, text("linkLabelSupportWeb"));
            Assert.Equal(Attribute<AssemblyCompanyEmailAttribute>().Email, text("linkLabelSupportEmail"));
            Assert.Equal(Attribute<AssemblyCompanyPhoneAttribute>().Phone, text("labelSupportTel"));
            Assert.Equal(Attribute<AssemblyCopyrightAttribute>().Copyright, text("labelCopyright"));
            Ui.Click(Ui.Button(about, "OK"));
            Assert.True(about.IsDisposed);
            Assert.Same(main, manager.CurrentWindow);
        }

        [Fact]
        public void ExitAsksAndNoKeepsTheProgram()
        {
            var manager = (WindowManager)DataFolder.Resolve<IWindowManager>();
            var main = new MainWindow(DataFolder.Application.ServiceLocator, null);
            main.Show();
            int exiting = 0;
            EventHandler count = (s, e) => exiting++;
            // Counts ApplicationExiting events; the handler is removed right after the click so it
            // does not outlive the test.
            manager.ApplicationExiting += count;
            var answered = Ui.Answer("No");
            Ui.Click(Ui.Button(main, "Exit"));
            manager.ApplicationExiting -= count;
            // The exit question was answered No once, and the program neither started exiting nor
            // closed the main window.
            Assert.Single(answered);
            Assert.Equal(0, exiting);
            Assert.Same(main, manager.CurrentWindow);
            Assert.False(main.IsDisposed);
        }
    }
}
