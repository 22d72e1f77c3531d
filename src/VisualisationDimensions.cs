using System;

namespace VisualisationGenerator
{
    /// <summary>
    /// Data class to ferry around visualisation parameters that were set by front end.
    /// </summary>
    public class VisualisationDimensions
    {
        /// <summary>
        /// Gets or sets the number of rows.
        /// </summary>
        public int NumberOfRows { get; set; }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        public int NumberOfColumns { get; set; }

        /// <summary>
        /// Gets or sets the row height in pixels.
        /// </summary>
        public int RowHeightInPixels { get; set; }

        /// <summary>
        /// Gets or sets the column width in pixels.
        /// </summary>
        public int ColumnWidthInPixels { get; set; }

        /// <summary>
        /// Gets or sets the name of the visualisation(s)..
        /// </summary>
        public string VisualisationName { get; set; }

        /// <summary>
        /// Gets or sets the width of the column header in pixels.
        /// </summary>
        public int HeaderColumnWidthInPixels { get; set; }

        /// <summary>
        /// Gets or sets the base folder identifier.
        /// </summary>
        public Guid BaseFolderIdentifier { get; set; }
    }
}
