/*
 * Records an integer combo box's settings in the base creator's property table, each property
 * reading and writing the entry named after itself. CreateVisualElement later copies the whole
 * table into the new element. A property never set reads as its type's default: null for the
 * strings, 0 for the numbers and false for the two flags.
 */
using _3S.CoDeSys.VisualElem;
using ExtraVisualisationInterfaces;

namespace VisualisationEnhancement
{
    /// <summary>
    /// Creates combo boxes that pick an integer by the texts of a text list.
    /// </summary>
    public class ComboBoxIntegerCreatorEnhancement : ElementCreatorEnhancement, IComboboxIntegerCreator, IComboBoxIntegerCreatorExtension, IFontAssignment
    {
        public string Textlist { get => this.Get<string>(); set => this.Set(value); }

        public string Variable { get => this.Get<string>(); set => this.Set(value); }

        public string Invisible { get => this.Get<string>(); set => this.Set(value); }

        public string DeactivateInputs { get => this.Get<string>(); set => this.Set(value); }

        /// <summary>
        /// Renaming any of these properties also renames the key its value is handed on under,
        /// because the key is the member's own name.
        /// </summary>
        public int MaximumValue { get => this.Get<int>(); set => this.Set(value); }

        public int SubrangeStartIndex { get => this.Get<int>(); set => this.Set(value); }

        public int SubrangeEndIndex { get => this.Get<int>(); set => this.Set(value); }

        public bool UseSubrange { get => this.Get<bool>(); set => this.Set(value); }

        public bool FilterSubRange { get => this.Get<bool>(); set => this.Set(value); }

        public string FontName { get => this.Get<string>(); set => this.Set(value); }

        public float FontSize { get => this.Get<float>(); set => this.Set(value); }

        public uint FontStyle { get => this.Get<uint>(); set => this.Set(value); }

        public int FontColor { get => this.Get<int>(); set => this.Set(value); }
    }
}
