using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalviVia.CE.App;
using DalviVia.CE.App.Data;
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

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Clicks a control as the user would, through its own Click handling.
        /// </summary>
        private static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        private static Settings Saved()
        {
            return XmlProvider.Load<Settings>(Path.Combine(DataFolder.Program, "Settings.xml"));
        }

        [Fact]
        public void StartUpMakesFoldersDatabasesRegistryKeysAndRecordsTheFirstStart()
        {
            Assert.NotNull(DataFolder.Path);
            foreach (var folder in new[] { "Data", "RawLog", "UnrecognizedRawLog", "Export", "Signatures", "Pictures" })
                Assert.True(Directory.Exists(Path.Combine(DataFolder.Program, folder)), folder);
            Assert.True(File.Exists(Path.Combine(DataFolder.Path, "licenses.sdf")));
            Assert.True(File.Exists(Path.Combine(DataFolder.Path, "groups.sdf")));
            Assert.False(Saved().IsFirstStart);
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

            var window = new SettingsWindow(DataFolder.Application.ServiceLocator, main);
            window.Show();
            Find<CheckBox>(window, "hideArrowsCheckBox").Checked = !hideArrows;
            Find<NumericUpDown>(window, "numericUpDownValidAge").Value = 19;
            Click(Find<Control>(window, "buttonOK"));
            Assert.Same(main, manager.CurrentWindow);
            Assert.True(window.IsDisposed);
            Assert.Equal(!hideArrows, Saved().HideArrows);
            Assert.Equal(19, Saved().ValidAge);

            window = new SettingsWindow(DataFolder.Application.ServiceLocator, main);
            window.Show();
            Assert.Equal(!hideArrows, Find<CheckBox>(window, "hideArrowsCheckBox").Checked);
            Find<CheckBox>(window, "hideArrowsCheckBox").Checked = hideArrows;
            Click(Find<Control>(window, "buttonCancel"));
            Assert.Same(main, manager.CurrentWindow);
            Assert.Equal(!hideArrows, Settings.Instance.HideArrows);
            Assert.Equal(!hideArrows, Saved().HideArrows);

            Settings.Instance.HideArrows = hideArrows;
            Settings.Instance.ValidAge = 21;
            Settings.Instance.Save();
        }

        private static object Launch()
        {
            using (var init = Registry.LocalMachine.OpenSubKey("init"))
                return init.GetValue("Launch105");
        }

        [Fact]
        public void OpenOnStartupWritesTheLaunchEntry()
        {
            Assert.NotNull(DataFolder.Path);
            Registry.LocalMachine.CreateSubKey("init").Close();
            Settings.Instance.OpenOnSystemStartup = true;
            Settings.Instance.Save();
            Assert.Equal(Path.Combine(DataFolder.Program, "IdScanner.exe"), Launch());
            Settings.Instance.OpenOnSystemStartup = false;
            Settings.Instance.Save();
            Assert.Equal(@"\Windows\Startup1.exe", Launch());
        }

        [Fact]
        public void ExitAsksAndNoKeepsTheProgram()
        {
            var manager = (WindowManager)DataFolder.Resolve<IWindowManager>();
            var main = new MainWindow(DataFolder.Application.ServiceLocator, null);
            main.Show();
            int exiting = 0;
            EventHandler count = (s, e) => exiting++;
            manager.ApplicationExiting += count;
            bool asked = false;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                {
                    var no = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "No");
                    if (no == null) continue;
                    asked = true;
                    timer.Stop();
                    no.PerformClick();
                }
            };
            timer.Start();
            Click(main.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Button>()).Single(b => b.Text == "Exit"));
            manager.ApplicationExiting -= count;
            Assert.True(asked);
            Assert.Equal(0, exiting);
            Assert.Same(main, manager.CurrentWindow);
            Assert.False(main.IsDisposed);
        }
    }
}
