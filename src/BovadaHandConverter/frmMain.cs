using System;
using System.Windows.Forms;
using HandConversion;

namespace BovadaHandConverter
{
    /// <summary>
    /// The main window: it hosts the converter panel and sets the panel up once shown.
    /// </summary>
    internal class frmMain : Form
    {
        public static frmMain Instance;
        private readonly HandConverterPanel panel;

        public frmMain()
        {
            Instance = this;
            CurrentVersion = typeof(frmMain).Assembly.GetName().Version;
            CurrentVersionStr = CurrentVersion.ToString();
            panel = new HandConverterPanel();
            Controls.Add(panel);
            ClientSize = panel.Size;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Text = "Hand Converter " + CurrentVersionStr;
        }

        public Version CurrentVersion { get; }

        public string CurrentVersionStr { get; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            panel.LoadSettings();
            panel.RefreshRegistrationStatus();
            panel.ShowTutorialPrompt();
        }
    }
}
