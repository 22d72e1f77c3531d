/*
 * Records a text field's settings the same way, as entries in the base creator's property table
 * keyed by each property's own name, which CreateVisualElement copies into the element it builds.
 * Unset text and expression properties read as null and the font numbers as 0.
 */
using _3S.CoDeSys.VisualElem;
using ExtraVisualisationInterfaces;

namespace VisualisationEnhancement
{
    /// <summary>
    /// Creates text fields.
    /// </summary>
    public class TextFieldCreatorEnhancement : ElementCreatorEnhancement, ITextfieldCreator2, IAnimatedElementCreator, IFontAssignment
    {
        public string Text { get => this.Get<string>(); set => this.Set(value); }

        public string TextIndex { get => this.Get<string>(); set => this.Set(value); }

        public string Textlist { get => this.Get<string>(); set => this.Set(value); }

        public string TextVariableExpression { get => this.Get<string>(); set => this.Set(value); }

        /// <summary>
        /// While unset, this reads as the enum value numbered 0, whatever that member is called.
        /// </summary>
        public VisuEnumHorizontalAlignment HorizontalAlignment { get => this.Get<VisuEnumHorizontalAlignment>(); set => this.Set(value); }

        public string InvisibleExpression { get => this.Get<string>(); set => this.Set(value); }

        public string DeactivateInputsExpression { get => this.Get<string>(); set => this.Set(value); }

        public string FontName { get => this.Get<string>(); set => this.Set(value); }

        public float FontSize { get => this.Get<float>(); set => this.Set(value); }

        public uint FontStyle { get => this.Get<uint>(); set => this.Set(value); }

        public int FontColor { get => this.Get<int>(); set => this.Set(value); }
    }
}
