/*
 * Drives two of the generator's WinForms dialogs on the test thread, with a DialogDriver handler
 * acting as the user while ShowDialog blocks. The building dialog test names the programmer before
 * showing, then changes the step text from the handler and closes the dialog from a pool thread.
 * It also checks that a close requested before showing still lets ShowDialog return. The font test
 * fills the form with two families, types a prefix, picks a style and an effect, clicks OK, and
 * reads the combined choice back from the form's properties.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace VisualisationGenerator.Tests
{
    public class DialogTests
    {
        [Fact]
        public void BuildingDialogShowsTitleAndStepAndClosesFromAnotherThread()
        {
            using (var dialog = new BuildingVisualisationDialog())
            using (new DialogDriver(form =>
            {
                dialog.SetDisplayMessage("Creating output");
                // CloseDialog is called from a pool thread, so the dialog has to pass the close to
                // its own thread for ShowDialog at 75 to return.
                Task.Run(() => dialog.CloseDialog());
            }))
            {
                dialog.SetProgrammerName("Oven");
                // This blocks the test thread, but the driver's timer still ticks in the modal
                // message loop, and that is what runs the handler above.
                dialog.ShowDialog();

                // The title is built from the name set before the dialog was shown.
                Assert.Equal("Building Visualisation for Oven, please wait...\nwithout interruption.", dialog.Text);
                Assert.Equal("Creating output", DialogDriver.Control<Label>(dialog, "InformationLabel").Text);
            }

            // Generation can end before the worker has the dialog up; it then closes once shown.
            var early = new BuildingVisualisationDialog();
            early.CloseDialog();
            // ShowDialog runs on a pool thread here, so if the earlier close were lost, Wait would
            // return false after 5000 ms and the test would fail instead of hanging.
            Assert.True(Task.Run(() => early.ShowDialog()).Wait(5000));
        }

        [Fact]
        public void FontDialogCompletesTypedNameAndCombinesStyleWithEffects()
        {
            // "Beta" is only part of a name, and 109 expects the list to open on "Beta Serif", the
            // one font that begins with it.
            using (var fontForm = new FontSelectionForm { FontName = "Beta", FontSize = 12 })
            {
                foreach (var name in new[] { "Alpha Sans", "Beta Serif" })
                {
                    var details = new FontDetails { FontName = name, DisplayName = name, PreferredStyle = "Regular", PreferredSize = "12" };
                    foreach (var style in new[] { "Regular", "Bold Italic", "Underline" })
                    {
                        details.SupportedStyles.Add(style);
                    }

                    details.SupportedSizes.Add("10");
                    details.SupportedSizes.Add("12");
                    fontForm.SupportedFonts.Add(details);
                }

                string completed = null;
                using (new DialogDriver(form =>
                {
                    var fontList = DialogDriver.Control<ListBox>(form, "FontListBox");
                    Assert.Equal("Beta Serif", ((FontDetails)fontList.SelectedItem).FontName);
                    // The lower-case "al" is expected to become "Alpha Sans" (checked at 122), so
                    // completion ignores case.
                    DialogDriver.Control<TextBox>(form, "FontSelectionTextBox").Text = "al";
                    completed = DialogDriver.Control<TextBox>(form, "FontSelectionTextBox").Text;
                    DialogDriver.Control<TextBox>(form, "FontSizeTextBox").Text = "12";
                    DialogDriver.Control<ListBox>(form, "FontStyleListBox").SelectedItem = "Bold Italic";
                    // No supported style names strikeout, and its box is expected to be disabled,
                    // while underline stays checkable.
                    Assert.False(DialogDriver.Control<CheckBox>(form, "StrikeoutCheckBox").Enabled);
                    DialogDriver.Control<CheckBox>(form, "UnderlineCheckBox").Checked = true;
                    DialogDriver.Control<Button>(form, "OkayButton").PerformClick();
                }))
                {
                    Assert.Equal(DialogResult.OK, fontForm.ShowDialog());
                }

                Assert.Equal("Alpha Sans", completed);
                Assert.Equal("Alpha Sans", fontForm.FontName);
                // The list style and the checkbox combine into one mask: Bold 1 | Italic 2 |
                // Underline 4 = 7.
                Assert.Equal((uint)(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline), fontForm.NonEnumeratedFontStyle);
                Assert.Equal(12f, fontForm.FontSize);
            }
        }
    }
}
