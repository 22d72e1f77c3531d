namespace VisualisationEnhancement
{
    /// <summary>
    /// The value range a combo box offers from its text list.
    /// </summary>
    public interface IComboBoxIntegerCreatorExtension
    {
        int MaximumValue { get; set; }

        int SubrangeStartIndex { get; set; }

        int SubrangeEndIndex { get; set; }

        bool UseSubrange { get; set; }

        bool FilterSubRange { get; set; }
    }
}
