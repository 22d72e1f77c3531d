/*
 * Lets the user pick a font family, style, size and effects from lists filled from SupportedFonts,
 * and returns the choice through FontName, NonEnumeratedFontStyle and FontSize when OK is pressed.
 * The caller fills SupportedFonts, and may preset the three result properties, before the form
 * loads. Load binds the font list, and each change of font rebinds the style and size lists to
 * that font's SupportedStyles and SupportedSizes. All three lists are owner-drawn, with each row
 * rendered in the selected family at a fixed preview size. Typing in a text box jumps to the first
 * list entry starting with the typed prefix, completes it, and rebuilds SelectedFont for the
 * sample label.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace VisualisationGenerator
{
	public partial class FontSelectionForm : Form
	{
		/// <summary>
		/// Point size of every row preview, independent of the size the user picks.
		/// </summary>
		private const float DefaultFontSize = 9f;
		/// <summary>
		/// Used as a binding member, so it must match a FontDetails property name.
		/// </summary>
		private const string FontNameProperty = "FontName";
		private const string TextProperty = "Text";

		/// <summary>
		/// Must be filled before Load; if it is empty, Load binds nothing and the lists stay empty.
		/// </summary>
		public Collection<FontDetails> SupportedFonts { get; private set; }
		public Font SelectedFont { get; set; }
		public string FontName { get; set; }
		/// <summary>
		/// FontStyle flags held as an unsigned number; Load turns them back into text with the
		/// enum's names, e.g. 1 becomes "Bold".
		/// </summary>
		public uint NonEnumeratedFontStyle { get; set; }
		public float FontSize { get; set; }

		public FontSelectionForm()
		{
			InitializeComponent();
			SupportedFonts = new Collection<FontDetails>();
			// With OwnerDrawVariable lists, each row's height is asked through these MeasureItem
			// handlers; DrawItem is wired in the designer.
			FontListBox.MeasureItem += FontListBoxMeasureItem;
			FontStyleListBox.MeasureItem += FontStyleListBoxMeasureItem;
			FontSizeListBox.MeasureItem += FontSizeListBoxMeasureItem;
		}

		private void FontListBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			// DrawItem can fire with index -1 when the list is empty, so nothing is painted then.
			if (e.Index < 0)
			{
				return;
			}
			var fontFamily = FontListBox.Items[e.Index] as FontDetails;
			var foreColor = e.Index == FontListBox.SelectedIndex ? SystemColors.HighlightText : Color.Black;
			var backColor = e.Index == FontListBox.SelectedIndex ? SystemColors.Highlight : Color.White;
			// A preview font is created for each draw and disposed at the end, so none are kept
			// between repaints.
			var sampleFont = new Font(fontFamily.DisplayName, DefaultFontSize, GetFontStyleFromString(fontFamily.PreferredStyle));
			using (var backgroundBrush = new SolidBrush(backColor))
			{
				e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
			}
			using (var stringBrush = new SolidBrush(foreColor))
			{
				e.Graphics.DrawString(fontFamily.FontName, sampleFont, stringBrush, e.Bounds);
			}
			sampleFont.Dispose();
		}

		private void FontListBoxMeasureItem(object sender, MeasureItemEventArgs e)
		{
			var fontFamily = FontListBox.Items[e.Index] as FontDetails;
			var sampleFont = new Font(fontFamily.DisplayName, DefaultFontSize, GetFontStyleFromString(fontFamily.PreferredStyle));
			// Row height follows the preview font, so tall fonts are not clipped.
			e.ItemHeight = sampleFont.Height;
			sampleFont.Dispose();
		}

		private void FontListBoxSelectedValueChanged(object sender, EventArgs e)
		{
			var selectedFont = FontListBox.SelectedItem as FontDetails;
			BindStylesToTextBox(selectedFont);
			BindSizesToTextBox(selectedFont);
			EnableStrikeoutAndUnderline(selectedFont);
			// Refresh repaints every row so the highlight follows the new selection.
			FontListBox.Refresh();
		}

		private void EnableStrikeoutAndUnderline(FontDetails selectedFont)
		{
			FontStyle style;
			// Enabled only when SupportedStyles holds an entry that parses, case-insensitively, to
			// Strikeout.
			StrikeoutCheckBox.Enabled = selectedFont.SupportedStyles.Any(s => Enum.TryParse(s, true, out style) && style == FontStyle.Strikeout);
			UnderlineCheckBox.Enabled = selectedFont.SupportedStyles.Any(s => Enum.TryParse(s, true, out style) && style == FontStyle.Underline);
		}

		private void BindSizesToTextBox(FontDetails selectedFontDetails)
		{
			// A new BindingSource is made for each font. Clearing first matters: adding a second
			// Text binding to the same box throws.
			sizeDataBinding = new BindingSource { DataSource = selectedFontDetails.SupportedSizes };
			FontSizeListBox.DataSource = sizeDataBinding;
			FontSizeTextBox.DataBindings.Clear();
			// A null data member binds the current list item itself to Text; Never keeps typed
			// text from being written back into the list.
			FontSizeTextBox.DataBindings.Add(TextProperty, sizeDataBinding, null, true, DataSourceUpdateMode.Never);
		}

		private void BindStylesToTextBox(FontDetails selectedFontDetails)
		{
			styleDataBinding = new BindingSource { DataSource = selectedFontDetails.SupportedStyles };
			FontStyleListBox.DataSource = styleDataBinding;
			FontStyleTextBox.DataBindings.Clear();
			FontStyleTextBox.DataBindings.Add(TextProperty, styleDataBinding, null, true, DataSourceUpdateMode.Never);
		}

		/// <summary>
		/// Example: "Bold Italic" splits into "Bold" and "Italic", giving Bold | Italic; words that
		/// are not FontStyle names are ignored.
		/// </summary>
		private FontStyle GetFontStyleFromString(string styleString)
		{
			if (string.IsNullOrEmpty(styleString))
			{
				return FontStyle.Regular;
			}
			string[] splitStyleString = styleString.Split(new char[] { ' ' });
			FontStyle ret = FontStyle.Regular;
			FontStyle specificStyle;
			foreach (string styleSplit in splitStyleString)
			{
				if (Enum.TryParse(styleSplit, true, out specificStyle))
				{
					ret |= specificStyle;
				}
			}
			// The checked effects are added to every style this method builds, so they show in all
			// previews and in the final result.
			if (StrikeoutCheckBox.Checked)
			{
				ret |= FontStyle.Strikeout;
			}
			if (UnderlineCheckBox.Checked)
			{
				ret |= FontStyle.Underline;
			}
			return ret;
		}

		private void FontStyleListBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
			{
				return;
			}
			var fontFamily = FontListBox.SelectedItem as FontDetails;
			var styleString = FontStyleListBox.Items[e.Index] as string;
			// Style rows preview their own style; size rows below use the font's preferred style.
			var sampleFont = new Font(fontFamily.DisplayName, DefaultFontSize, GetFontStyleFromString(styleString));
			var foreColor = e.Index == FontStyleListBox.SelectedIndex ? SystemColors.HighlightText : Color.Black;
			var backColor = e.Index == FontStyleListBox.SelectedIndex ? SystemColors.Highlight : Color.White;
			using (var backgroundBrush = new SolidBrush(backColor))
			{
				e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
			}
			using (var stringBrush = new SolidBrush(foreColor))
			{
				e.Graphics.DrawString(styleString, sampleFont, stringBrush, e.Bounds);
			}
			sampleFont.Dispose();
		}

		private void FontSizeListBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
			{
				return;
			}
			var fontFamily = FontListBox.SelectedItem as FontDetails;
			var sizeString = FontSizeListBox.Items[e.Index] as string;
			var sampleFont = new Font(fontFamily.DisplayName, DefaultFontSize, GetFontStyleFromString(fontFamily.PreferredStyle));
			var foreColor = e.Index == FontSizeListBox.SelectedIndex ? SystemColors.HighlightText : Color.Black;
			var backColor = e.Index == FontSizeListBox.SelectedIndex ? SystemColors.Highlight : Color.White;
			using (var backgroundBrush = new SolidBrush(backColor))
			{
				e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
			}
			using (var stringBrush = new SolidBrush(foreColor))
			{
				e.Graphics.DrawString(sizeString, sampleFont, stringBrush, e.Bounds);
			}
			sampleFont.Dispose();
		}

		private void FontSizeListBoxMeasureItem(object sender, MeasureItemEventArgs e)
		{
			var fontFamily = FontListBox.SelectedItem as FontDetails;
			var sampleFont = new Font(fontFamily.DisplayName, DefaultFontSize, GetFontStyleFromString(fontFamily.PreferredStyle));
			e.ItemHeight = sampleFont.Height;
			sampleFont.Dispose();
		}

		private void FontStyleListBoxMeasureItem(object sender, MeasureItemEventArgs e)
		{
			var fontFamily = FontListBox.SelectedItem as FontDetails;
			var styleString = FontStyleListBox.SelectedItem as string;
			var sampleFont = new Font(fontFamily.DisplayName, DefaultFontSize, GetFontStyleFromString(styleString));
			e.ItemHeight = sampleFont.Height;
			sampleFont.Dispose();
		}

		private void FontStyleListBoxSelectedValueChanged(object sender, EventArgs e)
		{
			if (FontStyleListBox.SelectedItem == null)
			{
				return;
			}
			FontStyleListBox.Refresh();
		}

		private void FontSizeListBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			if (FontSizeListBox.SelectedItem == null)
			{
				return;
			}
			FontSizeListBox.Refresh();
		}

		[SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.String.StartsWith(System.String,System.StringComparison)", Justification = "Going for a more user-friendly switch")]
		private void FontSelectionTextBoxTextChanged(object sender, EventArgs e)
		{
			var text = FontSelectionTextBox.Text;
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			// Case-insensitive prefix match in list order, so the first name beginning with the
			// typed text wins.
			var selectedFont = FontListBox.Items.Cast<FontDetails>().FirstOrDefault(font => font.FontName.StartsWith(text, StringComparison.OrdinalIgnoreCase));
			if (selectedFont == null)
			{
				return;
			}
			FontListBox.SelectedItem = selectedFont;
			// The box gets the full name and the part after the typed prefix is selected, so the
			// next keystroke replaces the completed tail.
			FontSelectionTextBox.Text = selectedFont.FontName;
			UpdateSampleText();
			FontSelectionTextBox.Select(text.Length, selectedFont.FontName.Length);
		}

		private void FontCharacteristicsTextBoxSelectionChanged(object sender, EventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox == null)
			{
				return;
			}
			var text = textBox.Text;
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			// One handler serves both the style and size boxes; the sender's name picks which list
			// to search.
			var affectedListBox = textBox.Name == FontStyleTextBox.Name ? FontStyleListBox : FontSizeListBox;
			var selectedCharacteristic = affectedListBox.Items.Cast<string>().FirstOrDefault(style => style.StartsWith(text, StringComparison.OrdinalIgnoreCase));
			if (selectedCharacteristic == null)
			{
				return;
			}
			affectedListBox.SelectedItem = selectedCharacteristic;
			textBox.Text = selectedCharacteristic;
			UpdateSampleText();
			textBox.Select(text.Length, selectedCharacteristic.Length);
		}

		private void UpdateSampleText()
		{
			var family = (FontListBox.SelectedItem as FontDetails).DisplayName;
			int size;
			// Sizes that do not parse as a whole number, e.g. "10.5", leave SelectedFont and the
			// sample unchanged.
			var sizeParsed = int.TryParse(FontSizeTextBox.Text, out size);
			if (!sizeParsed)
			{
				return;
			}
			var style = GetFontStyleFromString(FontStyleTextBox.Text);
			SelectedFont = new Font(family, size, style);

			var sampleTextMeasurement = TextRenderer.MeasureText(SampleLabel.Text, SelectedFont);
			// Centres the label in the group box: a box 168 wide and text 60 wide give x = 84 - 30
			// = 54.
			var currentX = SampleGroupBox.Width/2 - sampleTextMeasurement.Width/2;
			var currentY = SampleGroupBox.Height/2 - sampleTextMeasurement.Height/2;
			SampleLabel.Location = new Point(currentX, currentY);
			SampleLabel.Font = SelectedFont;
		}

		private void OkayButtonClick(object sender, EventArgs e)
		{
			FontName = (FontListBox.SelectedItem as FontDetails).FontName;
			// The style comes from the style list's selected item, not its text box, with checked
			// effects added by GetFontStyleFromString.
			NonEnumeratedFontStyle = (uint) GetFontStyleFromString((string)FontStyleListBox.SelectedItem);
			// The size is the one last accepted by UpdateSampleText.
			FontSize = SelectedFont.SizeInPoints;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void FontSelectionFormLoad(object sender, EventArgs e)
		{
			if (SupportedFonts == null || SupportedFonts.Count <= 0)
			{
				return;
			}
			selectionDataBinding = new BindingSource { DataSource = SupportedFonts };
			FontListBox.DataSource = selectionDataBinding;
			FontListBox.DisplayMember = FontNameProperty;
			FontListBox.ValueMember = FontNameProperty;
			FontSelectionTextBox.DataBindings.Add(TextProperty, selectionDataBinding, FontNameProperty, true, DataSourceUpdateMode.Never);
			// Setting the text runs the prefix search, which selects the matching font in the
			// list.
			FontSelectionTextBox.Text = FontName;

			FontStyleTextBox.Text = ((FontStyle) NonEnumeratedFontStyle).ToString();
			// Invariant culture keeps the decimal point fixed; a whole preset size such as 9 gives
			// "9", which UpdateSampleText can parse.
			FontSizeTextBox.Text = FontSize.ToString(CultureInfo.InvariantCulture);
		}
	}
}
