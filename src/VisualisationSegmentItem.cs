using System.Collections.ObjectModel;

namespace VisualisationGenerator
{
    /// <summary>Container class holding visualisation segment information.</summary>
    public class VisualisationSegmentItem
    {
        /// <summary>Name of the row the segment belongs to.</summary>
        public string RowName { get; set; }

        /// <summary>Name of the source variable.</summary>
        public string VariableName { get; set; }

        /// <summary>Name of the visualisation element to generate.</summary>
        public string DisplayName { get; set; }

        /// <summary>IEC type of the variable.</summary>
        public string VariableType { get; set; }

        /// <summary>Text list name for a text list type segments.</summary>
        public string TextListName { get; set; }

        /// <summary>Collection of all possible values for an enumeration type segment.</summary>
        public Collection<string> EnumerationList { get; set; }

        /// <summary>Collection of values to exlude for an enumeration type segment.</summary>
        public Collection<string> ExcludedEnumerations { get; set; } // Enumeration value

        /// <summary>Indicates the Hungarian prefix of the source variable for naming the visu element.</summary>
        public string HungarianPrefix { get; set; }

        // Parent is used for LReal so that one VisuElement is created for the structure, parent is name of structure
        public string ParentStructureName { get; set; }

        // ParentType is the type of the parent structure, e.g. Real, LReal
        public string ParentStructureType { get; set; }

        // REAL preferences, may be empty strings.
        public string RealNumberFormat { get; set; }
        /// <summary>
        /// Unit shown with the value; may be an empty string like RealNumberFormat. Unlike
        /// FontDetails, this class creates none of its collections, so EnumerationList and
        /// ExcludedEnumerations stay null until a caller assigns them, and any code reading them
        /// must check for null first. Every string property also stays null until set.
        /// </summary>
        public string Unit { get; set; }

    }
}
