/*
 * Collects a visualisation's name, row and column layout, target folder and font for one
 * programmer, and shows warnings in a modal dialog until the entries are valid. The constructor
 * counts how many rows the programmer can fill and prefills the row count from it. The folder and
 * font buttons each open a child dialog, and the form keeps that dialog's result only when it
 * returns OK. The OK button checks every entry in a fixed order. Only when all pass does it set
 * Dimensions and close the form with OK, so callers read Dimensions after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CodesysHook;
using ProgrammerInterface;
using VisualisationGenerator.Properties;

namespace VisualisationGenerator
{
    /// <summary>
    /// The wizard that asks for the visualisation's name, layout, folder and font.
    /// </summary>
    public partial class NameVisualisationForm : Form
    {
        private const string SetpointHeader = "SetpointHeader";
        private const int StartNumberOfRows = 10;
        /// <summary>
        /// These limits bound the checks in OkayButtonClick: columns from 1 to 100, both widths
        /// from 1 to 1920, and a row height of at least 20 with no upper limit.
        /// </summary>
        private const int MaximumNumberOfColumns = 100;
        private const int MaximumWidthInPixels = 1920;
        private const int MinimumRowHeightInPixels = 20;
        private const float StartFontSize = 12f;

        /// <summary>
        /// The characters NotValidNameMessage lists.
        /// </summary>
        private static readonly char[] InvalidNameCharacters = { '.', '\\', '!', '@', '#', '$', '%', '^', '&', '*' };

        /// <summary>
        /// The order matters, because CreateFontDetails makes the first style a family has its
        /// preferred style. For example, a family without Regular but with Bold gets Bold.
        /// </summary>
        private static readonly FontStyle[] ListedFontStyles =
        {
            FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic, FontStyle.Underline, FontStyle.Strikeout
        };

        /// <summary>
        /// Every family is offered this same list of sizes, as text; it includes "12", which
        /// matches StartFontSize.
        /// </summary>
        private static readonly string[] ListedFontSizes = { "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" };

        private readonly IProgrammerDefinition programmer;
        /// <summary>
        /// This is the upper limit of the row count. For the demo oven programmer it is 14: 7
        /// single items, the ramp's 5 members less SetpointHeader is 4, and the header's 4 less
        /// SetpointHeader is 3. A programmer with no items gets 0, so the row check, from 1 to 0,
        /// can never pass.
        /// </summary>
        private readonly int availableRows;

        public NameVisualisationForm(IProgrammerDefinition programmer)
        {
            InitializeComponent();
            this.programmer = programmer;
            // This stays true until SetFontButtonClick accepts a font; until then FontName stays
            // null.
            UseDefaultFont = true;
            // FontSelectionForm builds its sample from the size it is given, which must be a whole
            // size above 0.
            FontSize = StartFontSize;

            // Counted as CreateVisuAssistant.CreateVisualisation builds the rows: none for a type
            // without items, one for a single item, one per member but SetpointHeader for a structure.
            availableRows = programmer.SegmentItemTypeDefinitions.Sum(segmentItem =>
                segmentItem.Items.Count == 1 ? 1 : segmentItem.Items.Count(item => item.Name != SetpointHeader));
            // The oven programmer's 14 rows give 10 here, and LocalRamp's 2 rows give 2.
            NumberOfRowsTextBox.Text = Math.Min(StartNumberOfRows, availableRows).ToString(CultureInfo.CurrentCulture);

            // The same resource texts are reused as the warning messages in OkayButtonClick.
            CreateVisuAssistant.CreateToolTipOnItem(NumberOfRowsTextBox, Resources.SetNumberRowsToolTip);
            CreateVisuAssistant.CreateToolTipOnItem(NumberOfColumnsTextBox, Resources.SetNumberColumnsToolTip);
            CreateVisuAssistant.CreateToolTipOnItem(RowHeightTextBox, Resources.SetRowHeightToolTip);
            CreateVisuAssistant.CreateToolTipOnItem(ColumnWidthTextBox, Resources.SetColumnWidthToolTip);
            CreateVisuAssistant.CreateToolTipOnItem(HeaderColumnWidthTextBox, Resources.SetColumnHeaderWidthToolTip);
            CreateVisuAssistant.CreateToolTipOnItem(SelectFolderButton, Resources.SelectFolderButtonToolTip);
            CreateVisuAssistant.CreateToolTipOnItem(SetFontButton, Resources.SetFontButtonToolTip);
        }

        /// <summary>
        /// Gets the entries, or null until OK has accepted them.
        /// </summary>
        public VisualisationDimensions Dimensions { get; private set; }

        /// <summary>
        /// This is Guid.Empty until a folder is chosen. It is handed back to SelectFolderForm on
        /// every click and copied into Dimensions on OK.
        /// </summary>
        public Guid BaseFolderIdentifier { get; private set; }

        public bool UseDefaultFont { get; private set; }

        public string FontName { get; private set; }

        public float FontSize { get; private set; }

        /// <summary>
        /// This holds the FontStyle flags as a number, so 0 is Regular, and it is cast back to
        /// FontStyle for the label.
        /// </summary>
        public uint NonEnumeratedFontStyle { get; private set; }

        /// <summary>
        /// Returns the message for the first rule the name breaks, or null when it is valid.
        /// </summary>
        private static string CheckName(string name)
        {
            // Because null and blank names return here first, name[0] below always exists. A name
            // such as "my visu" fails here; "1abc" fails at the digit check; "ab" and "a.bc" fail
            // at the last check.
            if (string.IsNullOrWhiteSpace(name) || name.Contains(" "))
            {
                return Resources.VisualisationNoNameMessage;
            }

            if (name[0] >= '0' && name[0] <= '9')
            {
                return Resources.InvalidCharactersInNameMessage;
            }

            if (name.Length < 3 || name.IndexOfAny(InvalidNameCharacters) >= 0)
            {
                return Resources.NotValidNameMessage;
            }

            return null;
        }

        /// <summary>
        /// Returns the message when the text is not a whole number from minimum to maximum, or null.
        /// </summary>
        private static string CheckNumber(TextBox textBox, int minimum, int maximum, string message)
        {
            int value;
            // int.TryParse(string) uses the current culture, like the int.Parse calls in
            // OkayButtonClick, so text that passes here parses there without throwing. Surrounding
            // spaces and a sign are accepted, so " 12 " passes.
            return int.TryParse(textBox.Text, out value) && value >= minimum && value <= maximum ? null : message;
        }

        /// <summary>
        /// DisplayName is the family's name, e.g. "Arial", which the font dialog previews in; the
        /// preferred style is the first listed style the family has.
        /// </summary>
        private static FontDetails CreateFontDetails(FontFamily family)
        {
            var details = new FontDetails { FontName = family.Name, PreferredSize = StartFontSize.ToString(CultureInfo.InvariantCulture) };
            foreach (var style in ListedFontStyles.Where(family.IsStyleAvailable))
            {
                // "Bold, Italic" becomes "Bold Italic", which FontSelectionForm splits on spaces.
                details.SupportedStyles.Add(style.ToString().Replace(",", string.Empty));
            }

            foreach (var size in ListedFontSizes)
            {
                details.SupportedSizes.Add(size);
            }

            // This is null when the family has none of the listed styles.
            details.PreferredStyle = details.SupportedStyles.FirstOrDefault();
            details.DisplayName = family.Name;
            return details;
        }

        private void SelectFolderButtonClick(object sender, EventArgs e)
        {
            // The programmer's meta object is found by comparing the programmer object handed to
            // the constructor. If no project programmer matches, the id is Guid.Empty.
            var programmerMetaObject = new CodesysHookImplementation().GetAllProgrammers().FirstOrDefault(meta => meta.Object == programmer);
            var programmerId = programmerMetaObject == null ? Guid.Empty : programmerMetaObject.ObjectGuid;
            // A non-empty namespace marks a programmer that is declared in a library.
            var programmerInLibrary = !string.IsNullOrEmpty(CreateVisuAssistant.GetNamespace(programmer));
            using (var folderForm = new SelectFolderForm(BaseFolderIdentifier, programmerId, programmerInLibrary))
            {
                // On cancel, the previous folder and label stay as they were.
                if (folderForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                BaseFolderIdentifier = folderForm.SelectedGuid;
                FolderLabel.Text = folderForm.SelectedFolderName;
            }
        }

        private void SetFontButtonClick(object sender, EventArgs e)
        {
            using (var fontForm = new FontSelectionForm { FontName = FontName, NonEnumeratedFontStyle = NonEnumeratedFontStyle, FontSize = FontSize })
            {
                // The collection is disposed once the details are built; the details hold only
                // strings, so nothing taken from it is used afterwards.
                using (var installedFonts = new InstalledFontCollection())
                {
                    foreach (var family in installedFonts.Families)
                    {
                        fontForm.SupportedFonts.Add(CreateFontDetails(family));
                    }
                }

                // On cancel, UseDefaultFont and the font values stay as they were.
                if (fontForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                UseDefaultFont = false;
                FontName = fontForm.FontName;
                FontSize = fontForm.FontSize;
                NonEnumeratedFontStyle = fontForm.NonEnumeratedFontStyle;
                // The colour is the one VisualisationCreation gives every font.
                FontLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.FontDetailsTextBoxFormatString, FontName, FontSize, (FontStyle)NonEnumeratedFontStyle, Color.Black.Name);
            }
        }

        private void OkayButtonClick(object sender, EventArgs e)
        {
            // Checked in the order shown; the first failure is reported and the form stays open.
            var message = CheckName(VisualisationNameTextBox.Text)
                ?? CheckNumber(NumberOfRowsTextBox, 1, availableRows, Resources.SetNumberRowsToolTip)
                ?? CheckNumber(NumberOfColumnsTextBox, 1, MaximumNumberOfColumns, Resources.SetNumberColumnsToolTip)
                ?? CheckNumber(RowHeightTextBox, MinimumRowHeightInPixels, int.MaxValue, Resources.SetRowHeightToolTip)
                ?? CheckNumber(ColumnWidthTextBox, 1, MaximumWidthInPixels, Resources.SetColumnWidthToolTip)
                ?? CheckNumber(HeaderColumnWidthTextBox, 1, MaximumWidthInPixels, Resources.SetColumnHeaderWidthToolTip);
            // DialogResult is left unset here, so the form stays open and Dimensions stays null.
            if (message != null)
            {
                MessageBox.Show(this, message, Resources.InvalidVisualisationCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Dimensions = new VisualisationDimensions
            {
                VisualisationName = VisualisationNameTextBox.Text,
                NumberOfRows = int.Parse(NumberOfRowsTextBox.Text, CultureInfo.CurrentCulture),
                NumberOfColumns = int.Parse(NumberOfColumnsTextBox.Text, CultureInfo.CurrentCulture),
                RowHeightInPixels = int.Parse(RowHeightTextBox.Text, CultureInfo.CurrentCulture),
                ColumnWidthInPixels = int.Parse(ColumnWidthTextBox.Text, CultureInfo.CurrentCulture),
                HeaderColumnWidthInPixels = int.Parse(HeaderColumnWidthTextBox.Text, CultureInfo.CurrentCulture),
                BaseFolderIdentifier = BaseFolderIdentifier
            };
            // Setting DialogResult closes the modal form, and ShowDialog returns OK.
            DialogResult = DialogResult.OK;
        }
    }
}
