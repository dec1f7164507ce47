using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using HandConversion;
using Ui.Controls;

namespace BovadaHandConverter
{
    /// <summary>
    /// The tutorial selector: one button per poker system; the choice is saved in Settings.pst.
    /// </summary>
    internal class frmSelectTutorial : Form
    {
        private readonly List<SelectableImageButton> buttons = new List<SelectableImageButton>();

        public frmSelectTutorial(bool fromButton)
        {
            Text = "Tutorial";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            PokerSystemType chosen = Settings.Load().pst;
            int left = 12;
            foreach (PokerSystemType system in Enum.GetValues(typeof(PokerSystemType)))
            {
                if (system == PokerSystemType.None)
                {
                    continue;
                }
                SelectableImageButton button = new SelectableImageButton { Tag = (int)system, Text = system.ToString(), Location = new Point(left, 12), Size = new Size(120, 60) };
                button.SetSelected(system == chosen);
                button.Click += OnSystemClick;
                buttons.Add(button);
                Controls.Add(button);
                left += 132;
            }
            ClientSize = new Size(left, 84);
        }

        private void OnSystemClick(object sender, EventArgs e)
        {
            SelectableImageButton button = (SelectableImageButton)sender;
            Settings settings = Settings.Load();
            settings.pst = (PokerSystemType)(int)button.Tag;
            settings.Save();
            foreach (SelectableImageButton other in buttons)
            {
                if (other != button)
                {
                    other.SetSelected(false);
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            HandConverterPanel.CurrentPanel.SetTutorialButtonEnabled(true);
        }
    }
}
