using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BovadaHandConverter;
using HandConversion;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HandConverter.Tests
{
    /// <summary>
    /// Gives each test its own settings folder, and reaches the main window and its panel as
    /// the program makes them.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly string Home;

        protected AppTest()
        {
            Home = Path.Combine(Path.GetTempPath(), "hand-converter-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
        }

        /// <summary>Saves settings that open no dialog at start, changed by the test.</summary>
        internal static Settings SaveSettings(Action<Settings> change)
        {
            Settings settings = new Settings { tutorialPrompt = false, pst = PokerSystemType.HoldEm };
            change(settings);
            settings.Save();
            return settings;
        }

        internal static frmMain ShowMain()
        {
            frmMain form = new frmMain();
            form.Show();
            Application.DoEvents();
            return form;
        }

        internal static HandConverterPanel PanelOf(Form form)
        {
            return form.Controls.OfType<HandConverterPanel>().Single();
        }

        internal static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        internal static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Runs the action; each modal window that opens meanwhile is passed to answer (by default
        /// it is cancelled). Returns the text of each, a message box's message in place of its title.
        /// </summary>
        internal static List<string> Answering(Action action, Action<Form> answer = null)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && handled.Add(f)).ToList())
                    {
                        FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        seen.Add(message != null ? (string)message.GetValue(form) : form.Text);
                        (answer ?? (f => f.DialogResult = DialogResult.Cancel))(form);
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        internal static string LogText()
        {
            return File.Exists(Logger.LogFile) ? File.ReadAllText(Logger.LogFile) : "";
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
                form.Dispose();
            }
            Application.DoEvents();
            Directory.Delete(Home, true);
        }
    }
}
