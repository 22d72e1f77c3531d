using System.Collections.ObjectModel;

// Container class holding details about supported font types.
namespace VisualisationGenerator
{
    /// <summary>
    /// Describes one selectable font. SupportedSizes and SupportedStyles start empty and are filled
    /// by callers; they can be added to but not replaced.
    /// </summary>
    public class FontDetails
    {
        public FontDetails()
        {
            SupportedSizes = new Collection<string>();
            SupportedStyles = new Collection<string>();
        }
        
        // This is the name of the font's family, which its previews and the sample are drawn in.
        // e.g. Arial
        public string DisplayName { get; set; }
        public string FontName { get; set; }
        public Collection<string> SupportedSizes { get; private set; }
        public Collection<string> SupportedStyles { get; private set; }
        public string PreferredStyle { get; set; }
        public string PreferredSize { get; set; }
        
        /// <summary>
        /// Lets a list control show DisplayName for this item. Returns null while DisplayName is
        /// unset.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
