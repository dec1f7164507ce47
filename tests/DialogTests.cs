/*
 * Drives the panel's dialogs through its private click and link handlers. Answering runs a handler
 * and passes each form it opens to a callback. The tests use that callback to set controls and
 * press the form's AcceptButton or CancelButton, then check the saved Settings and the panel's
 * controls. Forms that are not modal, such as the tutorial selector, are found through
 * Application.OpenForms instead.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BovadaHandConverter;
using HandConversion;
using Ui.Controls;
using Xunit;

namespace HandConverter.Tests
{
    /// <summary>The panel's dialogs: settings, registration, the update check and the tutorial.</summary>
    public class DialogTests : AppTest
    {
        /// <summary>
        /// Single throws unless exactly one direct child of parent is a T that passes match, so a
        /// form with two matching controls fails the test. Nested controls are not searched.
        /// </summary>
        private static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            return parent.Controls.OfType<T>().Single(c => match == null || match(c));
        }

        [Fact]
        public void SettingsDialogSavesOnOkAndChangesNothingOnCancel()
        {
            // A saved offset of 2 gives the cancel case a value it must keep.
            SaveSettings(s => s.timeOffset = 2);
            var panel = PanelOf(ShowMain());
            // The same edits are made in both runs, so the only difference is which button closes
            // the form.
            Action<Form> change = form =>
            {
                Find<NumericUpDown>(form).Value = -3;
                Find<CheckBox>(form, c => c.Text == "Randomize player IDs").Checked = true;
            };

            // Cancel leaves the offset at 2 and randomization off.
            Answering(() => Call(panel, "OnSettingsClick", null, EventArgs.Empty), form => { change(form); ((Button)form.CancelButton).PerformClick(); });

            Assert.Equal(2, Settings.Load().timeOffset);
            Assert.False(Settings.Load().randomizePlayerID);

            Answering(() => Call(panel, "OnSettingsClick", null, EventArgs.Empty), form => { change(form); ((Button)form.AcceptButton).PerformClick(); });

            Assert.Equal(-3, Settings.Load().timeOffset);
            Assert.True(Settings.Load().randomizePlayerID);
            // OK saves both edited fields while pst stays HoldEm.
            Assert.Equal(PokerSystemType.HoldEm, Settings.Load().pst);
        }

        [Fact]
        public void RegistrationIsRefusedAndTheStatusLineStaysUnlicensed()
        {
            SaveSettings(s => { });
            var panel = PanelOf(ShowMain());
            // The array is filled inside the callback so the messages can be checked after the
            // form has closed.
            string[] answers = new string[2];

            Answering(() => Call(panel, "OnRegisterLinkClicked", null, null), form =>
            {
                ((Button)form.AcceptButton).PerformClick();
                // The message label is the one at y 44. Pressing OK with an empty box gives the
                // enter-serial prompt.
                answers[0] = Find<Label>(form, l => l.Location.Y == 44).Text;
                // A non-empty serial goes on to the server check, which refuses it.
                Find<TextBox>(form).Text = "ABCD-1234";
                ((Button)form.AcceptButton).PerformClick();
                answers[1] = Find<Label>(form, l => l.Location.Y == 44).Text;
                ((Button)form.CancelButton).PerformClick();
            });

            Assert.Equal("Please enter your serial number.", answers[0]);
            Assert.Equal("The licence server refused the serial number.", answers[1]);
            // After the refusal the registration label stays empty, the buy link stays visible and
            // the licence check for the cash format is false.
            Assert.Equal("", Get<Label>(panel, "registrationLabel").Text);
            Assert.True(Get<LinkLabel>(panel, "buyLink").Visible);
            Assert.False(FrmRegistration.IsLicensed(HandConverterPanel.GameFormat.BovadaCashNL));
        }

        [Fact]
        public void UpdateButtonSaysTheVersionIsTheLatest()
        {
            SaveSettings(s => { });
            var panel = PanelOf(ShowMain());

            var shown = Answering(() => Call(panel, "OnUpdateClick", null, EventArgs.Empty));

            Assert.Equal(new[] { "Your version is our latest." }, shown);
        }

        [Fact]
        public void DecliningThePromptTurnsItOffAndTheSelectorOpensWhileNoSystemIsChosen()
        {
            // With the prompt on and no system chosen, opening the main window asks the tutorial
            // question by itself.
            SaveSettings(s =>
            {
                s.tutorialPrompt = true;
                s.pst = PokerSystemType.None;
            });
            HandConverterPanel panel = null;

            // panel is assigned inside the action because the prompt comes up while the window is
            // being shown.
            var shown = Answering(() => panel = PanelOf(ShowMain()));

            Assert.Single(shown);
            Assert.False(Settings.Load().tutorialPrompt);
            // The selector is left open, and the tutorial button stays disabled while it is open.
            Assert.Single(Application.OpenForms.OfType<frmSelectTutorial>());
            Assert.False(Get<Control>(panel, "tutorialButton").Enabled);
        }

        [Fact]
        public void ChoosingASystemInTheSelectorSavesItAndClosingReenablesTheTutorialButton()
        {
            SaveSettings(s => { });
            var panel = PanelOf(ShowMain());
            // The selector is not shown modally, so the test finds it among the open forms after
            // the call returns.
            Call(panel, "OnTutorialClick", null, EventArgs.Empty);
            var selector = Application.OpenForms.OfType<frmSelectTutorial>().Single();
            var holdEm = Find<SelectableImageButton>(selector, b => b.Text == "HoldEm");
            var potLimit = Find<SelectableImageButton>(selector, b => b.Text == "PotLimit");
            // HoldEm starts selected, while the tutorial button is disabled.
            Assert.True(holdEm.GetSelected());
            Assert.False(Get<Control>(panel, "tutorialButton").Enabled);

            // A left click on the button's first child control drives the selection handler as a
            // user's click would.
            Call(potLimit, "Label_MouseClick", potLimit.Controls[0], new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

            // The click saves PotLimit at once and moves the selection, so only one button stays
            // selected.
            Assert.Equal(PokerSystemType.PotLimit, Settings.Load().pst);
            Assert.True(potLimit.GetSelected());
            Assert.False(holdEm.GetSelected());
            // Closing the selector is what reenables the tutorial button.
            selector.Close();
            Assert.True(Get<Control>(panel, "tutorialButton").Enabled);
        }
    }
}
