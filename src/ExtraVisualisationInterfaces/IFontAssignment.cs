namespace ExtraVisualisationInterfaces
{
    /// <summary>
    /// An element creator whose text font can be set.
    /// </summary>
    public interface IFontAssignment
    {
        string FontName { get; set; }

        float FontSize { get; set; }

        /// <summary>
        /// Gets or sets the System.Drawing.FontStyle flags as a number.
        /// </summary>
        uint FontStyle { get; set; }

        /// <summary>
        /// Gets or sets the colour as ARGB.
        /// </summary>
        int FontColor { get; set; }
    }
}
