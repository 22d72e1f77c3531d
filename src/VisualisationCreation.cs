namespace VisualisationGenerator
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using _3S.CoDeSys.ApplicationObject;
    using _3S.CoDeSys.Core.Components;
    using _3S.CoDeSys.Core.External;
    using _3S.CoDeSys.Core.LanguageModel;
    using _3S.CoDeSys.Core.Objects;
    using _3S.CoDeSys.ImagePool;
    using _3S.CoDeSys.LibManObject;
    using _3S.CoDeSys.NavigatorControl;
    using _3S.CoDeSys.TextList;
    using _3S.CoDeSys.VisualElem;
    using _3S.CoDeSys.VisualElem.ElementCreation.Inputs;
    using _3S.CoDeSys.VisualObject;
    using CodesysHook;
    using EPLCPluginCommon;
    using ExtraVisualisationInterfaces;
    using VisualisationEnhancement;
    /// <summary>
    /// This builds the folders, row visualisations, scrolling output visualisation, text lists and
    /// arrow image pool for one programmer. rowHeaderList and rowNumber are never reset, so a
    /// second run on the same instance throws on any repeated row name and continues the row
    /// numbering.
    /// </summary>
    public class VisualisationCreation : IDisposable
    {
        #region constants
        public const string NamespacePrefix = "E_SPP.";
        private const int HorizontalPosition = 0;
        private const string LocalProgrammerName = "setpointProgrammerFB";
        private const string LocalProgrammerData = "stProgramData";
        private const string SegmentMarker = "uiSegment";
        /// <summary>
        /// The placeholders are {0} VariableName, {1} Hungarian prefix, {2} column offset and {3}
        /// member. For example, row "Temp" with prefix "r", no parent structure and column 3 gives
        /// "stProgramData.stTemp.arSegments[uiSegment + 2]".
        /// </summary>
        private const string TextBoxVariableExpression = "stProgramData{0}.a{1}Segments[uiSegment{2}]{3}";
        private const string WideStringTextBoxExpression = "WSTRING_TO_STRING(stProgramData{0}.a{1}Segments[uiSegment{2}]{3})";
        /// <summary>
        /// {4} is the zero-based column slot in xDialogInUse and sTemp, and {5} is the line break.
        /// The value is written back only when this box's own click set its flag, and the flag is
        /// then cleared.
        /// </summary>
        private const string WideStringCloseDialogExpression = "IF (xDialogInUse[{4}] = TRUE) THEN {5}\tstProgramData{0}.a{1}Segments[uiSegment{2}]{3}:= STRING_TO_WSTRING(sTemp[{4}]);{5}\txDialogInUse[{4}] := FALSE;{5}END_IF";
        private const string CallNaturalTimeExpressionLtime = "E_SPP.LTIME_TO_NATURAL_TIME(stProgramData{0}.a{1}Segments[uiSegment{2}]{3})";
        private const string CallNaturalTimeExpressionAndConvert = "E_SPP.LTIME_TO_NATURAL_TIME(TIME_TO_LTIME(stProgramData{0}.a{1}Segments[uiSegment{2}]{3}))";
        private const int SpacingOffset = 5;
        private const string RowNumbersArrayName = "_auiRowNumbers";
        private const string VisibilityAccessRule = "Visibility";
        private const string ActivationAccessRule = "Activation";
        private const string VerticalScrollCounter = "uiScrollVertical";
        private const string TextListSuffix = "_text_lists";
        private const string DialogInUseVariable = "xDialogInUse";
        /// <summary>
        /// The text entered in sTemp[slot] is parsed into ltTemp[slot]. Nothing is written when the
        /// parse returns FALSE.
        /// </summary>
        private const string StructuredTextForTimeFieldBeginning = "IF(xDialogInUse[{0}] = TRUE) THEN{1}\tIF(E_SPP.NATURAL_TIME_TO_LTIME(sInput := sTemp[{0}], ltTime => ltTemp[{0}])) THEN {1}";
        /// <summary>
        /// {2} is the lower bound and {3} the upper bound. For TIME variables, {4} and {5} wrap the
        /// comparison in LTIME_TO_TIME(...), and {6} with {5} wraps the clamped value in
        /// TIME_TO_LTIME(...). Out-of-range entries are clamped, not rejected.
        /// </summary>
        private const string StructuredTextForTimeFieldMinMax = "\t\tIF({4}ltTemp[{0}]{5} < {2}) THEN{1}\t\t\tltTemp[{0}] := {6}{2}{5};{1}\t\tELSIF({4}ltTemp[{0}]{5} > {3}) THEN{1}\t\t\tltTemp[{0}] := {6}{3}{5};{1}\t\tEND_IF{1}{1}";
        /// <summary>
        /// {2} is the target variable. {3} and {4} convert back to TIME where the target is not
        /// LTIME.
        /// </summary>
        private const string StructuredTextForTimeFieldEnd = "\t\t{2} := {3}ltTemp[{0}]{4};{1}\t\txDialogInUse[{0}] := FALSE;{1}\tEND_IF{1}END_IF";
        private const string AccessStructAttribute = "E_SPP.AccessStruct";
        private const string MinMaxStructureAttribute = "E_SPP.MinMaxStruct";
        private const string DefaultInputType = "Default";
        private const string ActionOnMouseClick = "OnMouseClick";
        private const string SegmentHeaderString = "SEGMENTHEADER";
        private const string WriteVariableActionType = "WriteVariableAction";
        private const string StructuredTextInputActionType = "STSnippetInputAction";
        private const string ActionOnDialogClosed = "OnDialogClosed";
        private const string ArrowImagePoolName = "ArrowImagePool";
        private const string TextListLibraryName = "EPLC Text List";
        private const string TemporaryTitleVariable = "sTempTitle";
        private const string GoBackArrayName = "stGoBack";
        private const string BufferFlagArrayName = "axBufferFlag";
        private const string DisplayIntegerArrayName = "aiDisplayInteger";
        private const string BufferIntegerArrayName = "aiBufferInteger";
        #endregion
        #region private fields
        private readonly int heightInPixels;
        private readonly int widthInPixels;
        private readonly int numberOfColumns;
        private readonly int numberOfRows;
        private readonly Dictionary<string, string> rowHeaderList = new Dictionary<string, string>();
        private ICodesysHook codesysHelper;
        private int rowNumber;
        private IInputActionCreatorFactory actionsFactory;
        private BuildingVisualisationDialog waitDialog;
        private string visualisationName;

        // Object factory guids taken from launch manager
        private readonly Guid textListFactoryGuid = new Guid("{7a60005b-e690-45b3-8aca-cd15950a3e73}");
        private readonly Guid imagePoolFactoryGuid = new Guid("{394fa7d9-6f2f-4cd0-8fc5-6c3f0bbf1344}");
        #endregion
        #region constructor
        /// <summary>
        /// height and width give one cell in pixels. columns counts segment columns excluding the
        /// row header, and rows counts the visible rows.
        /// </summary>
        public VisualisationCreation(int height, int width, int columns, int rows)
        {
            heightInPixels = height;
            widthInPixels = width;
            numberOfColumns = columns;
            numberOfRows = rows;
            this.waitDialog = new BuildingVisualisationDialog();
            this.FontColor = Color.Black.ToArgb();
        }
        #endregion
        #region properties
        public string ProgrammerName { get; set; }

        public Guid BaseFolderId { get; set; }

        public int HeaderColumnWidth { get; set; }

        public string FontName { get; set; }

        public float FontSize { get; set; }

        public uint FontStyle { get; set; }

        public int FontColor { get; set; }

        public bool UseDefaultFont { get; set; }

        /// <summary>
        /// Gets or sets the codesys interface
        /// </summary>
        private ICodesysHook CodesysInterface
        {
            get
            {
                return this.codesysHelper ?? (this.codesysHelper = new CodesysHookImplementation());
            }

            set
            {
                this.codesysHelper = value;
            }
        }

        /// <summary>
        /// Gets the actions factory used to generate input actions
        /// </summary>
        private IInputActionCreatorFactory ActionsFactory
        {
            get
            {
                return this.actionsFactory
                    ?? (this.actionsFactory = (IInputActionCreatorFactory)ComponentManager.Singleton.CreateInstance(new Guid("{410DFA50-F29E-4947-B9B8-362591EB4100}")));
            }
        }

        /// <summary>
        /// Example: visualisation "Oven" with programmer "Lib.Prog" gives
        /// "Oven_Lib_Prog_RowHeaderList". visualisationName must be set before this is read.
        /// </summary>
        private string RowHeaderTextListName
        {
            get
            {
                var nameOfProgrammer = this.ProgrammerName.Replace('.', '_');
                return this.visualisationName + "_" + nameOfProgrammer + "_RowHeaderList";
            }
        }
        #endregion
        #region public methods
        public void CreateNewVisualisations(IEnumerable<VisualisationSegmentItem> listOfSegmentItems, string nameOfVisualisation)
        {
            this.visualisationName = nameOfVisualisation;

            // Create a wait dialog and start showing it. The dialog checks for the visualisation manager.
            this.waitDialog = new BuildingVisualisationDialog();
            // The dialog runs modally on a worker task so this thread keeps generating.
            // CloseDialog is called in the finally block below, however generation ends.
            Task.Factory.StartNew(() => this.ShowWaitDialog(this.waitDialog));

            try
            {
                // create the folder under which all of the visu's and textlists will go
                ISVNode folderNode = this.CreateFolderNode(this.visualisationName);
                if (folderNode == null)
                {
                    this.CodesysInterface.AlertUserToError(Properties.Resources.UnableToCreateVisuFolderMessage);
                    return;
                }

                // Go find the image pool and if not found make a new one
                this.ImagePoolCreation(folderNode);

                // Make sure that the appropriate libraries are loaded for this project
                this.AddVisuDialogsLibrary(folderNode);

                // The query is lazy. ToList forces every row visualisation to be built, and
                // rowHeaderList to be filled, before the output visualisation and the row-header text
                // list are made, and both of those depend on them.
                var createdRowVisualisations =
                        listOfSegmentItems.Select(segmentItem => this.CreateRow(segmentItem, folderNode))
                                        .Select(identity => this.CodesysInterface.GetObject(identity, false))
                                        .Select(visu => (IVisualObject)visu.Object).ToList();
                // The output visualisation goes into the parent of the _Subitems folder that holds the
                // rows.
                this.CreateOutputVisualisation(folderNode.Parent, createdRowVisualisations);

                // This must run last. rowHeaderList is only filled while the row header cells are
                // generated, and those cells and the click snippets already refer to this list by name
                // before it exists.
                this.CreateRowHeaderTextList(folderNode);
            }
            finally
            {
                // all done, or failed
                this.waitDialog.CloseDialog();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.waitDialog != null)
                {
                    this.waitDialog.Dispose();
                }

                this.waitDialog = null;
            }
        }
        #endregion
        #region static methods
        /// <summary>
        /// This method just returns the format type for a given variable type
        /// </summary>
        /// <param name="dataType">
        /// The data type name you would like the format for
        /// </param>
        /// <param name="formatString">
        /// The format string from the setpoint programmer list
        /// </param>
        /// <returns>
        /// A format type for codesys
        /// </returns>
        private static string GetFormatTypeFromDataType(string dataType, string formatString)
        {
            // A non-empty format string overrides the data type entirely. Otherwise dataType must
            // not be null.
            if (!string.IsNullOrEmpty(formatString))
            {
                return formatString;
            }

            switch (dataType.ToUpperInvariant())
            {
                case "UDINT":
                case "UINT":
                case "ULINT":
                case "USINT":
                    return "%u";
                case "INT":
                case "SINT":
                case "DINT":
                case "LINT":
                case "WORD":
                case "DWORD":
                case "LWORD":
                case "BYTE":
                    return "%i";
                case "REAL":
                case "LREAL":
                    return "%f";
                case "STRING":
                    return "%s";
                case "BOOL":
                    return "%x";
                default:
                    // the default for a row item is always a string
                    // so this should never actually hit - but just in case.
                    return "%s";
            }
        }

        /// <summary>
        /// Example: row "Temp" gives ".stTemp" and parent "Ramp" gives ".stRamp".
        /// </summary>
        private static string VariableName(VisualisationSegmentItem segmentItem)
        {
            var name = string.IsNullOrEmpty(segmentItem.ParentStructureName)
                           ? segmentItem.RowName
                           : segmentItem.ParentStructureName;
            name = ".st" + name;
            // A parent containing SEGMENTHEADER in any case gives an empty string, so the
            // expression addresses the array directly on stProgramData.
            if (!string.IsNullOrEmpty(segmentItem.ParentStructureName)
                && segmentItem.ParentStructureName.ToUpperInvariant().Contains(SegmentHeaderString))
            {
                name = string.Empty;
            }

            return name;
        }

        /// <summary>
        /// Example: "rHoldbackValue" gives "HoldbackValue". A name with no upper-case letter, or
        /// one starting with one, is returned whole.
        /// </summary>
        private static string StripHungarianPrefix(string fullName)
        {
            var indexOfFirstUpperCase = fullName.IndexOf(fullName.FirstOrDefault(char.IsUpper));
            if (indexOfFirstUpperCase > 0)
            {
                return fullName.Substring(indexOfFirstUpperCase);
            }

            return fullName;
        }

        /// <summary>
        /// Example: "uiStep" gives "ui". The result is empty when there is no upper-case letter or
        /// the first character is one.
        /// </summary>
        private static string ExtractHungarianPrefix(string fullName)
        {
            var indexOfFirstUpperCase = fullName.IndexOf(fullName.FirstOrDefault(char.IsUpper));
            if (indexOfFirstUpperCase > 0)
            {
                return fullName.Substring(0, indexOfFirstUpperCase);
            }

            return string.Empty;
        }

        /// <summary>
        /// A method to add an element to the visualisation
        /// this method sets the visual element to a new guid 
        /// and also checks for the visualisation id to be set currectly
        /// otherwise strange results will occur (elements might not be visible)
        /// </summary>
        /// <param name="element">
        /// The visual element to add
        /// </param>
        /// <param name="visualisation">
        /// The visualisation to which this elmeent is added
        /// </param>
        private static void AddElementToVisualisation(IVisualElem element, IVisualObject visualisation)
        {
            // Elements are dropped silently unless the visualisation was fetched for modification.
            // Callers fetch it with GetObject(guid, true) and commit afterwards.
            if (!visualisation.MetaObject.IsToModify)
            {
                return;
            }

            // we need to generate a new guid otherwise the client complains
            element.Identification = Guid.NewGuid();

            // set the parent id (still not sure what this does, but it won't show correctly otherwise)
            var elem = element as IVisualElem6;
            var visualisationWithId = visualisation as IVisualObject3;
            if (elem != null && visualisationWithId != null)
            {
                elem.Id = visualisationWithId.UniqueId;
            }

            visualisation.VisualElemList.Add(element);
        }

        /// <summary>
        /// Only members of a parent structure qualify, so a standalone variable is never treated as
        /// go-back.
        /// </summary>
        private static bool SegmentIsGoBack(VisualisationSegmentItem segmentItem)
        {
            return segmentItem.VariableName.ToUpperInvariant().Contains("GOBACKTO")
                   && !string.IsNullOrEmpty(segmentItem.ParentStructureName);
        }

        private static string CreateVariableString(int index, VisualisationSegmentItem segmentItem)
        {
            // Column 1 addresses uiSegment and column k addresses uiSegment + (k - 1).
            var indexString = index > 1 ? " + " + (index - 1) : string.Empty;
            var end = string.IsNullOrEmpty(segmentItem.ParentStructureName)
                          ? string.Empty
                          : "." + segmentItem.VariableName;
            return string.Format(
                CultureInfo.InvariantCulture, 
                TextBoxVariableExpression, 
                VariableName(segmentItem), 
                segmentItem.HungarianPrefix, 
                indexString, 
                end);
        }

        private static string BoolExtension(int columnIndex, string variableName)
        {
            // return an empty string if this is the first column
            if (columnIndex < 1)
            {
                return string.Empty;
            }

            // Example: column 3 uses slot 2 of axBufferFlag, aiDisplayInteger and aiBufferInteger.
            var zeroBasedIndex = columnIndex - 1;
            // This is appended to the combo box's Invisible expression. The call is evaluated with
            // that expression, and its result is OR'ed into the hiding condition.
            var combinedString = " OR E_TXT.UpdateBoolDropDownBox(";
            combinedString += "ADR(" + variableName + "),";
            combinedString += "ADR(" + BufferFlagArrayName + "[" + zeroBasedIndex + "]),";
            combinedString += "ADR(" + DisplayIntegerArrayName + "[" + zeroBasedIndex + "]),";
            combinedString += "ADR(" + BufferIntegerArrayName + "[" + zeroBasedIndex + "])";
            combinedString += ")";

            return combinedString;
        }

        /// <summary>
        /// The walk starts at the parent, so folderNode itself is never returned. The result is
        /// null when no ancestor is an application.
        /// </summary>
        private static ISVNode FindApplicationUnderNode(ISVNode folderNode)
        {
            var parent = folderNode.Parent;
            while (parent != null && !typeof(IApplicationObject).IsAssignableFrom(parent.GetMetaObjectStub().ObjectType))
            {
                parent = parent.Parent;
            }

            return parent;
        }


        #endregion
        #region private methods
        private void SetComboBoxValuesAndRange(IComboBoxIntegerCreatorExtension comboBox, string textListName)
        {
            var textList = TextListHelper.GetNamedTextListFromProgrammerProject(this.CodesysInterface, this.ProgrammerName, textListName);

            if (textList != null)
            {
                var numberOfIds = textList.Count;
                var idList = new List<short>();
                for (int i = 0; i < numberOfIds; i++)
                {
                    var textItem = textList.GetTextListRowAt(i);
                    short integerId;
                    // IDs that do not parse as 16-bit integers are skipped.
                    if (short.TryParse(textItem.ID, out integerId))
                    {
                        idList.Add(integerId);
                    }
                }

                // At least one numeric ID is required, because Min and Max throw on an empty
                // sequence. For example, IDs -1, 0 and 3 give subrange 0..3 and maximum 3.
                var minimumId = idList.Min();
                minimumId = minimumId < 0 ? (short)0 : minimumId;
                comboBox.MaximumValue = idList.Max();
                comboBox.SubrangeStartIndex = minimumId;
                comboBox.SubrangeEndIndex = idList.Max();
            }
            else
            {
                // The widest range the ID parse allows.
                comboBox.MaximumValue = short.MaxValue;
                comboBox.SubrangeStartIndex = 0;
                comboBox.SubrangeEndIndex = short.MaxValue;
            }

            comboBox.UseSubrange = true;
            comboBox.FilterSubRange = true;
        }

        /// <summary>
        /// Loads the appropriate libraries to make the visualisation
        /// functions properly
        /// </summary>
        /// <param name="folderNode">
        /// The folder node to add the library under.
        /// </param>
        private void AddVisuDialogsLibrary(ISVNode folderNode)
        {
            var parentNodeStub = this.CodesysInterface.GetMetaObjectStub(folderNode.ObjectGuid);
            var guidOfApplicationNode = Guid.Empty;
            // The walk begins at the folder's own stub but tests only its ancestors. The GUID
            // stays empty when none of them is an application.
            while (parentNodeStub.ParentObjectGuid != Guid.Empty)
            {
                parentNodeStub = this.CodesysInterface.GetMetaObjectStub(parentNodeStub.ParentObjectGuid);
                if (typeof(IApplicationObject).IsAssignableFrom(parentNodeStub.ObjectType))
                {
                    guidOfApplicationNode = parentNodeStub.ObjectGuid;
                    break;
                }
            }

            // from the library manager code
            var loaderInterface = this.CodesysInterface.LibraryLoader as ILibraryLoader6;
            // Without ILibraryLoader6, no library is added at all.
            if (loaderInterface == null) 
            { 
                return; 
            }

            var handle = this.CodesysInterface.PrimaryProjectHandle;

            // in all likelihood these are already loaded... but we might as well check anyway
            var placeHolderGlobalGuid = Guid.Empty;
            loaderInterface.LoadPlaceholderLibrary("VisuDialogs", "VisuDialogs, * (System)", handle, guidOfApplicationNode, placeHolderGlobalGuid, false);
            loaderInterface.LoadPlaceholderLibrary("Standard", "Standard, * (System)", handle, guidOfApplicationNode, placeHolderGlobalGuid, false);

            // find out if the text list library is loaded
            // This second look-up walks the navigator tree rather than the stubs, and the text
            // list and programmer libraries are added against its result.
            var applicationToAddLibrary = FindApplicationUnderNode(folderNode);
            var guidToAddLibraryAgainst = applicationToAddLibrary == null ? Guid.Empty : applicationToAddLibrary.ObjectGuid;
            var referencedLibraries = loaderInterface.GetReferencedLibraries(handle, guidToAddLibraryAgainst, null, null);
            // Names are matched by substring, and both checks use the list fetched before either
            // load.
            var textListIsLoaded = referencedLibraries.Any(lib => lib.Contains(TextListLibraryName));
            if (!textListIsLoaded)
            {
                // load the text list library if it is not
                var libraryName = AuxiliaryMethods.GetMostRecentLibraryName(TextListLibraryName, this.CodesysInterface);
                loaderInterface.LoadLibrary(libraryName, handle, guidToAddLibraryAgainst, false);
            }

            // find out if the EPLC Setpoint Programmer is loaded
            var programmerIsLoaded = referencedLibraries.Any(lib => lib.Contains("EPLC Setpoint Programmer"));
            if (!programmerIsLoaded)
            {
                // load the EPLC setpoint programmer if it is not
                var libraryName = AuxiliaryMethods.GetMostRecentLibraryName("EPLC Setpoint Programmer", this.CodesysInterface);
                loaderInterface.LoadLibrary(libraryName, handle, guidToAddLibraryAgainst, false);
            }
        }

        /// <summary>
        /// A method to generate a combo box for the row
        /// </summary>
        /// <param name="index">
        /// The index into the array e.g. uiSegment[1]
        /// </param>
        /// <param name="visuGuid">
        /// The Gui for the visualisation that the combo box is added to
        /// </param>
        /// <param name="segmentItem">
        /// The item that is required to create the combo box
        /// </param>
        /// <param name="textListName">
        /// The text list name to use for the combo box.
        /// </param>
        private void GenerateComboBox(int index, Guid visuGuid, VisualisationSegmentItem segmentItem, string textListName)
        {
            // The header column never gets a combo box.
            if (index == 0)
            {
                // the header row was for text lists where as this represents the values that switch the text
                return;
            }

            // Example: width 80, header 120 and column 3 give x 286. That is one pixel right of
            // the text box at 285 from CalculateBoxPosition, and background and header cells use
            // the same extra pixel.
            var positionXBeforeAdjusting = ((index - 1) * this.widthInPixels) + SpacingOffset + HorizontalPosition + this.HeaderColumnWidth;
            var positionX = positionXBeforeAdjusting + 1;
            var comboBoxCreator = new ComboBoxIntegerCreatorEnhancement();
            this.SetComboBoxValuesAndRange(comboBoxCreator, textListName);
            comboBoxCreator.Position = new Rectangle(
                positionX, 
                0, 
                this.widthInPixels, 
                this.heightInPixels);

            if (!this.UseDefaultFont)
            {
                this.AssignFontToItem(comboBoxCreator);
            }

            comboBoxCreator.Textlist = textListName;
            if (index > 0)
            {
                var indexString = index > 1 ? " + " + (index - 1) : string.Empty;
                var end = string.IsNullOrEmpty(segmentItem.ParentStructureName) ? string.Empty : "." + segmentItem.VariableName;
                var startVarString = string.Format(
                    CultureInfo.CurrentCulture, 
                    TextBoxVariableExpression, 
                    VariableName(segmentItem), 
                    segmentItem.HungarianPrefix, 
                    indexString, 
                    end);
                
                // if this is a boolean then use the temp variables AND it to get the display value
                var boolExtension = string.Empty;
                // For BOOL, the combo box edits aiDisplayInteger[slot] rather than the variable.
                // The variable is tied in only through BoolExtension on the visibility rule.
                if (segmentItem.VariableType.Equals("bool", StringComparison.OrdinalIgnoreCase))
                {
                    comboBoxCreator.Variable = DisplayIntegerArrayName + "[" + (index - 1) + "]";
                    boolExtension = BoolExtension(index, startVarString);
                }
                else
                {
                    comboBoxCreator.Variable = startVarString;
                }

                // access rules
                this.AddAccessRules(null, comboBoxCreator, segmentItem, index, VisibilityAccessRule, boolExtension);
                this.AddAccessRules(null, comboBoxCreator, segmentItem, index, ActivationAccessRule, string.Empty);
            }

            // Example: parent "Ramp" and variable "bMode" in column 3 give "Ramp_bMode3".
            var textListBoxName = segmentItem.ParentStructureName + "_" + segmentItem.VariableName + index;
            this.AddElementCreatorToVisualisation(index, visuGuid, comboBoxCreator, false, textListBoxName, null, string.Empty);
        }

        /// <summary>
        /// This method generates empty text boxes for the background of the 
        /// visualisation
        /// </summary>
        /// <param name="columnIndex">
        /// The column index of the empty text box, starting at 0
        /// </param>
        /// <param name="rowIndex">
        /// The row index of the empty text box, starting at 0.
        /// </param>
        /// <param name="visuIdentifier">
        /// The visualisation unique identifier to attach the elements to.
        /// </param>
        private void GenerateEmptyTextBox(int columnIndex, int rowIndex, Guid visuIdentifier)
        {
            // y needs to start from 1 since the first row will always be occupied by the header values
            var verticalPosition = (rowIndex + 1) * this.heightInPixels;
            // For example, column 2, row 0 with width 80, height 30 and header 120 gives x 286 and
            // y 30.
            var horizontalPosition = (columnIndex * widthInPixels) + (SpacingOffset + HeaderColumnWidth + 1);

            var textBoxObject = new TextFieldCreatorEnhancement
                                    {
                                        Position = new Rectangle(
                                            horizontalPosition, 
                                            verticalPosition, 
                                            this.widthInPixels, 
                                            this.heightInPixels)
                                    };

            var objectName = "Row" + rowIndex + "Col" + columnIndex + "Back";
            // Index 0 with no row name means no click handlers are attached.
            this.AddElementCreatorToVisualisation(0, visuIdentifier, textBoxObject, false, objectName, null, string.Empty);
        }

        /// <summary>
        /// This method creates the text boxes for the output screen of the visualisation
        /// which get populated with values and displayed when running in the simulation
        /// </summary>
        /// <param name="index">
        /// The index of the box this text box is being created for
        /// </param>
        /// <param name="visuGuid">
        /// The visualisation guid that this text box will be generated against
        /// </param>
        /// <param name="segmentItem">
        /// The segment item that will be used when determining what and how to 
        /// display information.
        /// </param>
        private void GenerateTextBox(int index, Guid visuGuid, VisualisationSegmentItem segmentItem)
        {
            if (segmentItem == null)
            {
                return;
            }

            // determine where the text box if positioned
            var box = this.CalculateBoxPosition(index);

            // now create the text box and begin filling it with information.
            var textField = new TextFieldCreatorEnhancement();

            // the first column is for headers and for these we just need to set the text to the name of the row item in display format
            this.AddTextToBox(index, segmentItem, textField);

            // set the rectangle for the box
            textField.Position = box;

            // determine whether this is a time variable - as this has a very different way of implementing input action
            // and also the display conversion.  Either ltime to natural time or convert first then convert.
            var isTimeVariable = segmentItem.VariableType.ToUpperInvariant().Contains("TIME");
            // Time is tested first, so any type containing TIME takes the time path.
            var isWideString = segmentItem.VariableType.ToUpperInvariant().Contains("WSTRING");
            var isGoBackVariable = SegmentIsGoBack(segmentItem);
            if (index > 0)
            {
                // time needs to be handled using structured text scripts
                if (isTimeVariable)
                {
                    this.SetupTimeTextBox(index, segmentItem, textField);
                } 
                else if (isWideString)
                {
                    this.SetupWideStringBox(index, segmentItem, textField);
                }
                else
                {
                    this.SetupStandardTextBox(index, segmentItem, textField, isGoBackVariable);

                    // always add a handler to populate the go back item 
                    if (isGoBackVariable)
                    {
                        this.AssignGoBackValue(index, segmentItem, textField);
                    }                    
                }

                // make sure that the processing permissions go along with the values for the rows
                this.AddAccessRules(textField, null, segmentItem, index, VisibilityAccessRule, string.Empty);
                this.AddAccessRules(textField, null, segmentItem, index, ActivationAccessRule, string.Empty);

            }
            else
            {
                // The first box just has the name of the row as its value - instead of automatic processing
                // we can just point it directly to a particular text (no text list required).
                var unitsAppendedToName = string.IsNullOrEmpty(segmentItem.Unit) ? string.Empty : "(" + segmentItem.Unit + ")";
                // For the header column, these replace the text list and index that AddTextToBox
                // just set, so the cell reads from the row-header list.
                textField.Textlist = "'" + RowHeaderTextListName + "'";
                textField.TextIndex = "'" + segmentItem.RowName + "'";
                textField.HorizontalAlignment = VisuEnumHorizontalAlignment.left;

                // Dictionary.Add throws on a repeated row name, and the field is never cleared.
                // Row names must therefore be unique for the life of the instance. For example,
                // "Temp" with unit "bar" stores "(bar)" and is later shown as "Temp(bar)".
                this.rowHeaderList.Add(segmentItem.RowName, unitsAppendedToName);
            }

            if (!this.UseDefaultFont)
            {
                this.AssignFontToItem(textField);
            }

            var isTimeOrWideString = index > 0 && (isWideString || isTimeVariable);
            var boxName = Properties.Resources.VisualisationBoxNumber + index;
            // Go-back boxes copy the stored value plus one into stGoBack[slot] before the dialog
            // opens, and AssignGoBackValue subtracts the one on close. For example, a stored 4 is
            // shown and edited as 5, and entering 7 stores 6.
            var existingGoBackCode = isGoBackVariable ? GoBackArrayName + "[" + (index - 1) + "] := " + CreateVariableString(index, segmentItem) + " + 1;" : string.Empty;
            this.AddElementCreatorToVisualisation(index, visuGuid, textField, isTimeOrWideString, boxName, segmentItem.RowName, existingGoBackCode);
        }

        /// <summary>
        /// Adds a visual element to the visualisation with the identifier provided
        /// </summary>
        /// <param name="index">
        /// The index into the row array - e.g. the box number
        /// </param>
        /// <param name="visuGuid">
        /// The visualisation GUID
        /// </param>
        /// <param name="elementCreator">
        /// The element creator object you can get by calling AnimatedElementCreator.CreateVisualElement
        /// </param>
        /// <param name="timeOrWideString">
        /// Flag to indicate whether this is a time or WSTRING variable - as these extra structured text
        /// input actions are added.
        /// </param>
        /// <param name="boxName">
        /// The name of the box to pass to the element creator method. 
        /// </param>
        /// <param name="rowName">
        /// The name of the row the box belongs to
        /// </param>
        /// <param name="addedItemForGoBack">
        /// Any additional SCL script to be added for go back variable
        /// This text must be completed properly (i.e. line termination and new lines)
        /// </param>
        private void AddElementCreatorToVisualisation(
            int index,
            Guid visuGuid, 
            IVisualElemCreator elementCreator,
            bool timeOrWideString,
            string boxName,
            string rowName,
            string addedItemForGoBack)
        {
            var visualElement = elementCreator.CreateVisualElement(boxName);
            // The flag snippet is appended after the existing click actions, so xDialogInUse[slot]
            // is set after the write action. The OnDialogClosed snippets of other boxes in the row
            // then leave their variables untouched.
            if (timeOrWideString || !String.IsNullOrEmpty(addedItemForGoBack))
            {
                // the time and go back boxes require structured text after writing the variable
                // since the box invokes the dialog and does not respond to writing the value.
                this.AddStructuredTextAfterVariableWrite(index, visualElement);
            }

            // for row items that are not the header add a handler for indicating the row that has been selected
            if (!string.IsNullOrEmpty(rowName) && index > 0)
            {
                // The title snippet is inserted at the front of the click actions. This sets
                // sTempTitle, and for go-back boxes stGoBack, before the write action opens its
                // dialog. Elements without a row name, such as background cells, get neither.
                var indexString = SegmentMarker + " + " + index;
                this.AddStructuredTextBeforeVariableWrite(indexString, visualElement, rowName, addedItemForGoBack);
            }

            // The visualisation is fetched, changed and committed once per element.
            var visualisationMetaObject = this.CodesysInterface.GetObject(visuGuid, true);
            var createdVisualisation = (IVisualObject)visualisationMetaObject.Object;
            visualElement.Identification = Guid.NewGuid();
            visualElement.OwningObjectGuid = visuGuid;
            AddElementToVisualisation(visualElement, createdVisualisation);
            this.CodesysInterface.CommitAndReleaseObject(visualisationMetaObject);
        }

        private Rectangle CalculateBoxPosition(int index)
        {
            // Example with header 120 and width 80: index 0 gives x 0 and width 120, index 1 gives
            // x 125, and index 3 gives x 285.
            var offsetFromBorder = index > 0 ? SpacingOffset : 0;
            var xPosition = index == 0 ? offsetFromBorder : (index - 1) * this.widthInPixels + offsetFromBorder + this.HeaderColumnWidth;
            var width = index == 0 ? this.HeaderColumnWidth : this.widthInPixels;
            return new Rectangle(xPosition, 0, width, this.heightInPixels);
        }

        private void AddTextToBox(int index, VisualisationSegmentItem segmentItem, ITextfieldCreator textField)
        {
            // Columns get a printf-style format such as "%f" for REAL. The header uses the row
            // name as a text index.
            var formatOrRowName = index > 0 ? GetFormatTypeFromDataType(segmentItem.VariableType, segmentItem.RealNumberFormat) : segmentItem.RowName;

            if (index == 0)
            {
                textField.TextIndex = "'" + formatOrRowName + "'";
                textField.Textlist = "'" + TextListHelper.GenerateProgrammerTextListName(this.ProgrammerName) + "'";
            }
            else
            {
                textField.Text = formatOrRowName;
            }            
        }

        private void AddStructuredTextAfterVariableWrite(int index, IVisualElem visualElement)
        {
            if (visualElement == null)
            {
                return;
            }

            var configuration = visualElement.InputConfiguration;
            foreach (var eventInConfig in configuration.InputEvents.Where(evnt => evnt.EventName == ActionOnMouseClick))
            {
                var newListOfActions = new List<IInputAction>();
                newListOfActions.AddRange(eventInConfig.Actions);
                var theActionCreator = (ISTSnippetInputActionCreator)this.ActionsFactory.CreateInstance(StructuredTextInputActionType);
                theActionCreator.STSnippet = string.Format(
                    CultureInfo.InvariantCulture, 
                    "{0}[{1}] := TRUE;", 
                    DialogInUseVariable, 
                    index - 1);
                newListOfActions.Add(theActionCreator.CreateInputAction());
                ((IInputConfiguration2)configuration).SetInputActions(eventInConfig, newListOfActions);
            }
        }

        private void AddStructuredTextBeforeVariableWrite(string index, IVisualElem visualElement, string rowName, string addedGoBack)
        {
            if (visualElement == null)
            {
                return;
            }

            var configuration = visualElement.InputConfiguration;
            foreach (var eventInConfig in configuration.InputEvents.Where(evnt => evnt.EventName.Equals(ActionOnMouseClick, StringComparison.OrdinalIgnoreCase)))
            {
                var newListOfActions = new List<IInputAction>();
                newListOfActions.AddRange(eventInConfig.Actions);
                var theActionCreator = (ISTSnippetInputActionCreator)this.ActionsFactory.CreateInstance(StructuredTextInputActionType);
                // Example: row "Temp" with unit "bar", uiSegment 2 and index text "uiSegment + 3"
                // give the title "Temp(bar) Segment 5".
                var textForTitle = string.Format(
                    CultureInfo.InvariantCulture, 
                    "{0} := E_Txt.GetTextListCharacter('{1}', '{2}');", 
                    TemporaryTitleVariable, 
                    RowHeaderTextListName, 
                    rowName);
                textForTitle += string.Format(
                    CultureInfo.InvariantCulture, 
                    "{0}{1} := Standard.CONCAT({1}, Standard.CONCAT(' Segment ', UINT_TO_STRING({2})));", 
                    Environment.NewLine, 
                    TemporaryTitleVariable, 
                    index);

                if (!string.IsNullOrEmpty(addedGoBack))
                {
                    textForTitle += Environment.NewLine + addedGoBack;
                }

                theActionCreator.STSnippet = textForTitle;
                newListOfActions.Insert(0, theActionCreator.CreateInputAction());
                ((IInputConfiguration2)configuration).SetInputActions(eventInConfig, newListOfActions);
            }
        }

        private void SetupWideStringBox(int index, VisualisationSegmentItem segmentItem, ITextfieldCreator2 textField)
        {
            if (segmentItem == null || textField == null)
            {
                return;
            }

            var indexString = index > 1 ? " + " + (index - 1) : string.Empty;
            var end = string.IsNullOrEmpty(segmentItem.ParentStructureName)
                          ? string.Empty
                          : "." + segmentItem.VariableName;
            var startVarString = string.Format(
                CultureInfo.CurrentCulture, 
                VisualisationCreation.WideStringTextBoxExpression, 
                VariableName(segmentItem), 
                segmentItem.HungarianPrefix, 
                indexString, 
                end);
            textField.TextVariableExpression = startVarString;

            // add an event handler to move the value of the box into a temp variable before invoking the dialog.
            var newAction = (IWriteVariableInputActionCreator)this.ActionsFactory.CreateInstance(VisualisationCreation.WriteVariableActionType);
            // The dialog edits sTemp[slot], a STRING, because the display expression is a
            // conversion and cannot be written.
            newAction.UseTextoutputVariable = false;
            newAction.Variable = "sTemp[" + (index - 1) + "]";
            newAction.InputType = VisualisationCreation.DefaultInputType;
            newAction.DialogTitle = VisualisationCreation.TemporaryTitleVariable;
            textField.AddInputAction(newAction, VisualisationCreation.ActionOnMouseClick);

            // create a structured text action to set the value from the dialog
            var updateVariable = (ISTSnippetInputActionCreator)this.ActionsFactory.CreateInstance(StructuredTextInputActionType);
            var scriptStatement = string.Format(
                CultureInfo.CurrentCulture, 
                WideStringCloseDialogExpression, 
                VariableName(segmentItem), 
                segmentItem.HungarianPrefix, 
                indexString, 
                end, 
                index - 1, 
                Environment.NewLine);
            updateVariable.STSnippet = scriptStatement;
            textField.AddInputAction(updateVariable, VisualisationCreation.ActionOnDialogClosed);
        }

        private void SetupStandardTextBox(int index, VisualisationSegmentItem segmentItem, ITextfieldCreator2 textField, bool boxIsGoBack)
        {
            if (segmentItem == null || textField == null)
            {
                return;
            }

            var indexString = index > 1 ? " + " + (index - 1) : string.Empty;
            var end = string.IsNullOrEmpty(segmentItem.ParentStructureName) ? string.Empty : "." + segmentItem.VariableName;

            // this is the only code we add a + 1 for otherwise the displayed value is one behind during simulation.
            if (SegmentIsGoBack(segmentItem))
            {
                // Go-back values are shown one higher than stored.
                end += " + 1";
            }

            var startVarString = string.Format(
                    CultureInfo.CurrentCulture, 
                    VisualisationCreation.TextBoxVariableExpression, 
                    VisualisationCreation.VariableName(segmentItem), 
                    segmentItem.HungarianPrefix, 
                    indexString, 
                    end);
            textField.TextVariableExpression = startVarString;

            var newAction = 
                (IWriteVariableInputActionCreator)this.ActionsFactory.CreateInstance(VisualisationCreation.WriteVariableActionType);
            // The go-back display expression carries " + 1" and so cannot be the write target.
            // Those boxes write to stGoBack[slot] instead.
            newAction.UseTextoutputVariable = !boxIsGoBack;
            if (boxIsGoBack)
            {
                newAction.Variable = GoBackArrayName + "[" + (index - 1) + "]";
            }

            newAction.InputType = VisualisationCreation.DefaultInputType;
            // Bounds and the dialog title are set only for IEC numeric types.
            if (IECValidationHelper.IsIECNumericType(segmentItem.VariableType))
            {
                var maximumStatement = this.GetMaxMinStatement(SegmentMarker + indexString, segmentItem, false);
                if (!string.IsNullOrEmpty(maximumStatement))
                {
                    newAction.MaximumValue = maximumStatement;
                }

                var minimumStatement = this.GetMaxMinStatement(SegmentMarker + indexString, segmentItem, true);
                if (!string.IsNullOrEmpty(minimumStatement))
                {
                    newAction.MinimumValue = minimumStatement;
                }

                newAction.DialogTitle = VisualisationCreation.TemporaryTitleVariable;
            }

            textField.AddInputAction(newAction, VisualisationCreation.ActionOnMouseClick);
        }

        private void AssignGoBackValue(int index, VisualisationSegmentItem segmentItem, IVisualElemCreator2 textField)
        {
            var newAction = (ISTSnippetInputActionCreator)this.ActionsFactory.CreateInstance(StructuredTextInputActionType);
            var strIndex = "[" + (index - 1) + "]";
            var stringStatement = VisualisationCreation.CreateVariableString(index, segmentItem);
            stringStatement += " := " + GoBackArrayName + strIndex + " - 1;";
            // This runs on dialog close only for the box whose flag is set, storing the entered
            // value minus one.
            stringStatement = "IF(" + VisualisationCreation.DialogInUseVariable + strIndex + " = TRUE) THEN" + Environment.NewLine +
                              "\t" + stringStatement + Environment.NewLine + "\t" +
                              VisualisationCreation.DialogInUseVariable + strIndex + " := FALSE;" + Environment.NewLine +
                              "END_IF";
            newAction.STSnippet = stringStatement;
            textField.AddInputAction(newAction, VisualisationCreation.ActionOnDialogClosed);
        }

        /// <summary>
        /// index is the segment expression text, for example "uiSegment + 2", not a number. An
        /// empty result means no bound applies.
        /// </summary>
        private string GetMaxMinStatement(string index, VisualisationSegmentItem segmentItem, bool minimumValue)
        {
            var minOrMax = minimumValue ? "Min" : "Max";
            var maxMinStatement = string.Empty;
            string variableName = segmentItem.VariableName;
            
            // simplest case - standalone variable that has min and max suffixed to it - no need to nicely find it.
            if (string.IsNullOrEmpty(segmentItem.ParentStructureName))
            {
                // Example: row "Temp" with prefix "r" gives
                // "setpointProgrammerFB._astTempMinMax[uiSegment + 2].rMax".
                maxMinStatement = string.Format(
                    CultureInfo.InvariantCulture, 
                    "setpointProgrammerFB._ast{0}MinMax[{1}].{2}{3}", 
                    segmentItem.RowName, 
                    index, 
                    segmentItem.HungarianPrefix, 
                    minOrMax);
                return maxMinStatement;
            }

            // special case for the header - only need to return STEP (-1)
            if (segmentItem.ParentStructureName.Equals(SegmentHeaderString, StringComparison.OrdinalIgnoreCase))
            {
                if (SegmentIsGoBack(segmentItem))
                {
                    // Here index is the text "uiSegment + (k - 1)" for column k, so a go-back
                    // entry is bounded to 1 .. one below that column's header number. Only earlier
                    // segments can be entered.
                    maxMinStatement = minimumValue ? "1" : index;
                }
                
                return maxMinStatement;
            }

            // grr - assuming that "variable" exists - we want to be looking for "_astvariableMinMax[1].variableMax"
            // to handle all special cases we will dig into the structure. First is to get the name of the structure we will look for
            maxMinStatement = string.Format(
                CultureInfo.CurrentCulture, 
                "_ast{0}MinMax[{1}]", 
                segmentItem.ParentStructureName, 
                index);
            // The parent type must be found among the library signatures. Its MinMaxStruct
            // attribute names the structure that holds the bounds.
            var attributeSignature = this.FindDataTypeSignature(segmentItem.ParentStructureType, "ISegmentItem");
            var structureName = attributeSignature.GetAttributeValue(VisualisationCreation.MinMaxStructureAttribute);

            // now we have a structure, now open that structure and find the attribute
            // even to find the name of the variable inside this structure is complicated because
            // we added a custom structure into the pou object which if opened in the tree view
            // would prefix with E_>_
            var signature = this.FindDataTypeSignature(structureName, string.Empty);

            // now the problem starts getting real complicated because start time and end time
            // have some silly hold back special exception (yeah - I know - dumb -but going to change
            // comparisons from rHoldback to and rHoldbackValue.
            if (variableName == "rHoldback")
            {
                variableName += "Value";
            }

            // earlier the normal case was not to need full comparison since it was a standalone variable
            // but now because it is in a structure we have to compare.
            var memberName = "." + signature.Locals.Select(local => local.OrgName).FirstOrDefault(name => name.ToUpperInvariant().Contains(StripHungarianPrefix(variableName).ToUpperInvariant()));
            // The prefix is taken from the original variable name, which rHoldback and
            // rHoldbackValue share.
            maxMinStatement = LocalProgrammerName + "." + maxMinStatement + memberName + "." + ExtractHungarianPrefix(segmentItem.VariableName) + minOrMax;

            return maxMinStatement;
        }

        private void ShowWaitDialog(BuildingVisualisationDialog theWaitDialog)
        {
            if (theWaitDialog == null)
            {
                return;
            }

            // The worker thread uses its own hook instance.
            var codesysInterface = new CodesysHookImplementation();
            var theNavControl = codesysInterface.DevicesNavigatorControl;

            // don't need to show the wait dialog - the visualisation manager does its own processing.
            var isVisualisationManagerInProject = false;

            // we need to discover whether there is a visualisation manager in the project
            if (theNavControl != null)
            {
                var allObjects = theNavControl.AllSVNodes;
                // Every node's object is loaded to look for a visualisation manager, and the
                // message is set only when none is found.
                isVisualisationManagerInProject = allObjects.Any(
                    nd => codesysInterface
                              .GetObject(nd.ObjectGuid, false)
                              .Object is IVisualManagerObject);
                theWaitDialog.SetProgrammerName(this.ProgrammerName);
            }

            if (!isVisualisationManagerInProject)
            {
                theWaitDialog.SetDisplayMessage(Properties.Resources.CreateVisualisationManagerMessage);
            }
                     
            // This blocks the worker until CloseDialog is called.
            theWaitDialog.ShowDialog();
        }

        private void SetupTimeTextBox(int index, VisualisationSegmentItem segmentItem, ITextfieldCreator2 textField)
        {
            if (segmentItem == null || textField == null)
            {
                return;
            }

            // Any type name containing an L, such as LTIME, is used as is. The others are shown
            // through TIME_TO_LTIME and written back through LTIME_TO_TIME.
            var convertToLTime = segmentItem.VariableType.ToUpperInvariant().Contains("L");

            var indexString = index > 1 ? " + " + (index - 1) : string.Empty;
            var end = string.IsNullOrEmpty(segmentItem.ParentStructureName)
                          ? string.Empty
                          : "." + segmentItem.VariableName;
            var startVarString = string.Format(
                CultureInfo.CurrentCulture, 
                convertToLTime ? CallNaturalTimeExpressionLtime : CallNaturalTimeExpressionAndConvert, 
                VariableName(segmentItem), 
                segmentItem.HungarianPrefix, 
                indexString, 
                end);
            textField.TextVariableExpression = startVarString;

            // add an event handler to move the value of the box into a temp variable before invoking the dialog.
            var newAction = (IWriteVariableInputActionCreator)this.ActionsFactory.CreateInstance(WriteVariableActionType);
            newAction.UseTextoutputVariable = false;
            newAction.Variable = "sTemp[" + (index - 1) + "]";
            newAction.InputType = DefaultInputType;
            newAction.DialogTitle = TemporaryTitleVariable;
            textField.AddInputAction(newAction, ActionOnMouseClick);

            // create a structured text action to set the value from the dialog
            var updateVariable = (ISTSnippetInputActionCreator)this.ActionsFactory.CreateInstance(StructuredTextInputActionType);
            var full = string.Format(
                CultureInfo.CurrentCulture, 
                TextBoxVariableExpression, 
                VariableName(segmentItem), 
                segmentItem.HungarianPrefix, 
                indexString, 
                end);

            // if this time has a minimum and a maximum then we will use that to confirm it before writing the value.
            var minStatement = this.GetMaxMinStatement(SegmentMarker + indexString, segmentItem, true);
            var maxStatement = this.GetMaxMinStatement(SegmentMarker + indexString, segmentItem, false);
            var toTimeStatement = convertToLTime ? string.Empty : "LTIME_TO_TIME(";
            var ltimeToTimeStatement = convertToLTime ? string.Empty : ")";

            var scriptStatement = string.Format(
                CultureInfo.InvariantCulture, 
                StructuredTextForTimeFieldBeginning, 
                index - 1, 
                Environment.NewLine);
            // Clamping is added only when both bounds exist. Header items other than go-back get
            // no bounds, so they are written unchecked after parsing.
            if (!string.IsNullOrEmpty(minStatement) && !string.IsNullOrEmpty(maxStatement))
            {
                var timeToLTime = convertToLTime ? string.Empty : "TIME_TO_LTIME(";
                scriptStatement += string.Format(
                    CultureInfo.InvariantCulture, 
                    StructuredTextForTimeFieldMinMax, 
                    index - 1, 
                    Environment.NewLine, 
                    minStatement, 
                    maxStatement, 
                    toTimeStatement, 
                    ltimeToTimeStatement, 
                    timeToLTime);
            }

            scriptStatement += string.Format(
                CultureInfo.InvariantCulture, 
                StructuredTextForTimeFieldEnd, 
                index - 1, 
                Environment.NewLine, 
                full, 
                toTimeStatement, 
                ltimeToTimeStatement);
            updateVariable.STSnippet = scriptStatement;
            textField.AddInputAction(updateVariable, ActionOnDialogClosed);
        }

        private void AddAccessRules(IAnimatedElementCreator textField, IComboboxIntegerCreator comboBox, VisualisationSegmentItem segmentItem, int segment, string accessRuleType, string boolExtension)
        {
            if (segmentItem == null)
            {
                return;
            }

            // Any other rule type is ignored.
            if (accessRuleType != VisibilityAccessRule && accessRuleType != ActivationAccessRule)
            {
                return;
            }

            string nameWithAccessRules;
            var end = string.Empty;
            // Column 1 uses uiSegment and column k uses uiSegment + (k - 1).
            var uiSegment = SegmentMarker + (segment > 1 ? " + " + (segment - 1) : string.Empty);
            if (string.IsNullOrEmpty(segmentItem.ParentStructureName))
            {
                // Example: row "Temp" in column 3 gives "_axTempAccessVisibility[uiSegment + 2]".
                nameWithAccessRules = string.Format(
                    CultureInfo.CurrentCulture, 
                    "_ax{0}Access{2}[{1}]", 
                    segmentItem.RowName, 
                    uiSegment, 
                    accessRuleType);
            }
            else if(segmentItem.ParentStructureName.ToUpperInvariant() == SegmentHeaderString)
            {
                // Example: "_astVisibilityAccess[uiSegment + 2]" plus a member of
                // SEGMENTDATA_ACCESS. The member match here is case-sensitive, unlike in the
                // structure branch.
                nameWithAccessRules = string.Format(
                    CultureInfo.CurrentCulture, 
                    "_ast{1}Access[{0}]", 
                    uiSegment, 
                    accessRuleType);
                var signature = this.FindDataTypeSignature("SEGMENTDATA_ACCESS", string.Empty);
                end = "." + signature.Locals.Select(local => local.OrgName).FirstOrDefault(name => name.Contains(StripHungarianPrefix(segmentItem.VariableName)));
            }
            else
            {
                // we have a structure - so we need to figure out the name of the structure
                // since we can't reference structure._astStructureActivationAccess[1].structure
                // for structures stored in global_segment_data we need
                // to reference the uiSegment variable, so the visibility has to be done per row
                // this got complicated.  The problem is that so many things change one version to next.
                // first code I wrote used to be in a structure called GlobalSegmentDataStructure
                // and then this change to _ast<nameofparentstructure>Access[uiSegment + x].sstructureitemName
                // but then global_segment_data changed to AST_GLOBAL_SEGMENT_DATA plus earlier code was in
                // a special generated enumeration structure that needed a special adaptor to come up with
                // the structure name.  Now we are using processing permissions directly from the variable type.
                nameWithAccessRules = string.Format(
                    CultureInfo.CurrentCulture, 
                    "_ast{0}Access{2}[{1}]", 
                    segmentItem.ParentStructureName, 
                    uiSegment, 
                    accessRuleType);
                var attributeSignature = this.FindDataTypeSignature(segmentItem.ParentStructureType, "ISegmentItem");
                var structureName = attributeSignature.GetAttributeValue(AccessStructAttribute);

                // now we have a structure, now open that structure and find the attribute
                // even to find the name of the variable inside this structure is complicated because
                // we added a custom structure into the pou object which if opened in the tree view
                // would prefix with E_>_
                var signature = this.FindDataTypeSignature(structureName, string.Empty);

                // now the problem starts getting real complicated because start time and end time
                // have some silly hold back special exception (yeah - I know - dumb -but going to change
                // comparisons from rHoldback to and rHoldbackValue.
                var variableName = segmentItem.VariableName;
                if (variableName == "rHoldback")
                {
                    variableName += "Value";
                }

                // now just find the items which match the
                end = "." + signature.Locals.Select(local => local.OrgName).FirstOrDefault(name => name.ToUpperInvariant().Contains(StripHungarianPrefix(variableName).ToUpperInvariant()));
            }            

            var fullString = LocalProgrammerName + "." + nameWithAccessRules + end;
            // A TRUE access value hides the element under Visibility and blocks input under
            // Activation. Only the combo box's hiding condition carries boolExtension.
            if (accessRuleType == VisualisationCreation.VisibilityAccessRule)
            {
                if (textField != null)
                {
                    textField.InvisibleExpression = fullString;
                }

                if (comboBox != null)
                {
                    comboBox.Invisible = fullString + boolExtension;
                }
            }

            if (accessRuleType == VisualisationCreation.ActivationAccessRule)
            {
                if (textField != null)
                {
                    textField.DeactivateInputsExpression = fullString;
                }

                if (comboBox != null)
                {
                    comboBox.DeactivateInputs = fullString;
                }
            }
        }

        /// <summary>
        /// Collates all the row header strings from the dictionary and 
        /// sticks them in the text list
        /// </summary>
        /// <param name="folderNode">
        /// The folder node to place the text list under.
        /// </param>
        private void CreateRowHeaderTextList(ISVNode folderNode)
        {
            this.waitDialog.SetDisplayMessage(Properties.Resources.FinalisingTextListMessage);
            var textListFolder = this.GetTextListFolder(folderNode);

            var newObjectFactory = (IObjectFactory)ComponentManager.Singleton.CreateInstance(this.textListFactoryGuid);
            var newObject = (ITextListObject)newObjectFactory.Create();

            // handle the rows here - add them in
            var index = 0;
            foreach (var rowHeader in this.rowHeaderList)
            {
                // add empty row
                newObject.AddEmptyRow();
                // This relies on AddEmptyRow appending, so index tracks the row just added.
                var newText = newObject.GetTextListRowAt(index++);

                // set the data in the row
                newText.ID = rowHeader.Key;

                // special case for the header - just number the items since they are unitless
                if (rowHeader.Key.ToUpperInvariant().Contains(SegmentHeaderString))
                {
                    // Example: key "A_Step_Time" gives "Step Time " with a trailing space. Units
                    // are ignored for these keys.
                    var splitTextItems = rowHeader.Key.Split('_');
                    for (int i = 1; i < splitTextItems.Length; i++)
                    {
                        newText.Default = newText.Default + splitTextItems[i] + " ";
                    }
                }
                else
                {
                    newText.Default = rowHeader.Key + rowHeader.Value;
                }                
            }

            var guidForTextList = Guid.NewGuid();

            // the active application prefixes the text list
            textListFolder.AddObject(guidForTextList, newObject, this.RowHeaderTextListName, -1);
            newObjectFactory.ObjectCreated(this.CodesysInterface.PrimaryProjectHandle, guidForTextList);
        }

        private ISignature FindDataTypeSignature(string dataTypeName, string interfaceName)
        {
            // The contexts are materialised because both passes enumerate them.
            var preCompileContexts = this.CodesysInterface.GetLibraryContexts().ToArray();
            var signature =
                preCompileContexts.SelectMany(ctx => ctx.AllSignatures)
                    .Cast<ISignature2>()
                    .Where(sig => sig.InterfaceExpressions.Select(exp => exp.ToString()).Contains(interfaceName))
                    .FirstOrDefault(sig => string.Equals(CreateVisuAssistant.FetchFriendlyNameFromSignature(sig), dataTypeName, StringComparison.OrdinalIgnoreCase));

            // if nothing is found - then try the structure case - where signature.AllSignatures does not work.
            if (signature == null)
            {
                // The second pass ignores interfaces and matches the friendly name
                // case-insensitively. The result is null when neither pass matches.
                signature = preCompileContexts.SelectMany(ctx => ctx.AllSignatures).Cast<ISignature2>().FirstOrDefault(sig => string.Equals(CreateVisuAssistant.FetchFriendlyNameFromSignature(sig), dataTypeName, StringComparison.OrdinalIgnoreCase));
            }

            return signature;
        }

        /// <summary>
        /// A method to create a folder to work upon
        /// </summary>
        /// <param name="folderName">
        /// The folder name to create.
        /// </param>
        /// <returns>
        /// a guid for the new folder node under the global PLC node (need this for the visualisation manager).
        /// </returns>
        private Guid CreateFolder(string folderName)
        {
            return this.CreateFolderUnderItem(folderName, this.BaseFolderId);
        }

        private Guid CreateFolderUnderItem(string folderName, Guid itemGuid)
        {
            
            // get the object factory manager guid from the launch manager code
            var folderObjectFactoryGuid = new Guid("BA66A801-C738-4176-B072-DFE26ACE36D3"); 
            var theFactory = ComponentManager.Singleton.CreateInstance(folderObjectFactoryGuid) as IObjectFactory;
            if (theFactory == null)
            {
                return Guid.Empty;
            }

            // there is already a verified folder object factory so
            // get or create the new sub-folder
            var newFolderGuid = Guid.NewGuid();
            var theFolderObject = theFactory.Create() as IFolderObject;
            theFactory.ObjectCreated(this.CodesysInterface.PrimaryProjectHandle, newFolderGuid);

            var devicesNavControl = this.CodesysInterface.DevicesNavigatorControl;
            ISVNode nodeToAddSubfolderUnder;
            if (devicesNavControl != null)
            {
                // The devices navigator is searched first, then the POU navigator. Guid.Empty is
                // returned when the parent is found in neither.
                nodeToAddSubfolderUnder = devicesNavControl.AllSVNodes.FirstOrDefault(node => node.ObjectGuid == itemGuid) ?? this.FindNodeOnPouNavigator(itemGuid);
            }
            else
            {
                nodeToAddSubfolderUnder = this.FindNodeOnPouNavigator(itemGuid);
            }

            // now get the folder node so we can create a row under it
            if (nodeToAddSubfolderUnder == null)
            {
                return Guid.Empty;
            }

            // add the new folder under the global plc configuration node
            nodeToAddSubfolderUnder.AddObject(newFolderGuid, theFolderObject, folderName, -1);
            return newFolderGuid;
        }

        /// <summary>
        /// Returns null when no node matches.
        /// </summary>
        private ISVNode FindNodeOnPouNavigator(Guid itemGuid)
        {
            ISVNode nodeToAddSubfolderUnder = null;
            var pouNavControl = this.CodesysInterface.PouNavigatorControl;
            if (pouNavControl != null)
            {
                nodeToAddSubfolderUnder = pouNavControl.AllSVNodes.FirstOrDefault(node => node.ObjectGuid == itemGuid);
            }

            return nodeToAddSubfolderUnder;
        }

        /// <summary>
        /// A method to generate a row visualisation from the row segment
        /// and item provided.
        /// </summary>
        /// <param name="segmentItem">
        /// The item with which to construct the visualisation from
        /// </param>
        /// <param name="folderNode">
        /// The folder node under which to create this row
        /// </param>
        /// <returns>
        /// The identification for the guid that corresponds to the new visualisation.
        /// </returns>
        private Guid CreateRow(VisualisationSegmentItem segmentItem, ISVNode folderNode)
        {
            if (segmentItem == null)
            {
                return Guid.Empty;
            }

            // visualisations are named after rows - so if we have multiple tables we are generating the same
            //     named row - so append the name of the visualisation to the row name
            var newRowVisualisationName = segmentItem.RowName.Replace('.', '_') + "_" + this.visualisationName;
            // Example: row "Ramp.Rate" in visualisation "Oven" gives "Ramp_Rate_Oven".
            var rowIdentifier = CreateVisuAssistant.CreateVisualisationInFolder(
                folderNode, 
                newRowVisualisationName, 
                this.CodesysInterface.PrimaryProjectHandle);

            var isTimeVariable = segmentItem.VariableType.ToUpperInvariant().Contains("TIME");
            var isWideString = segmentItem.VariableType.ToUpperInvariant().Contains("WSTRING");
            var isGoBack = SegmentIsGoBack(segmentItem);
            var isBool = segmentItem.VariableType.Equals("bool", StringComparison.OrdinalIgnoreCase);
            // This declares the row interface and the per-column helper arrays that the element
            // expressions refer to.
            this.AddDeclarationToVisualisation(rowIdentifier, false, isTimeVariable, isWideString, isGoBack, isBool);

            this.waitDialog.SetDisplayMessage(Properties.Resources.CreatingRowMessage + segmentItem.RowName);

            // The loop is inclusive, giving numberOfColumns + 1 cells, with j = 0 as the row
            // header.
            for (var j = 0; j <= this.numberOfColumns; j++)
            {
                // An enumeration list takes precedence over TextListName, and column 0 is always a
                // text box.
                if (segmentItem.EnumerationList != null && segmentItem.EnumerationList.Count > 0 && j > 0)
                {
                    var nameOfProgrammer = this.ProgrammerName.Replace('.', '_');

                    // The enumeration list may contain text for every item - but we may only have some combo items and the rest handled
                    // manually
                    var textListName = this.visualisationName + "_" + nameOfProgrammer + "_" + segmentItem.VariableName +
                                        "_TextList";
                    // The list is named after VariableName only, so rows sharing a variable name
                    // share one list, built from the first. GenerateTextList returns early after
                    // the first column.
                    this.GenerateComboBox(j, rowIdentifier, segmentItem, textListName);
                    this.GenerateTextList(textListName, segmentItem, folderNode);
                }
                else if (string.IsNullOrEmpty(segmentItem.TextListName) || j == 0)
                {
                    // the text list name will be set by the processing block if an item exists
                    // the exception is the header item for this row where has a number instead of text.
                    // otherwise just generate a normal text box.
                    this.GenerateTextBox(j, rowIdentifier, segmentItem);                    
                }
                else
                {
                    // being here means that we found a text list name
                    this.GenerateComboBox(j, rowIdentifier, segmentItem, segmentItem.TextListName);
                }
            }

            return rowIdentifier;
        }

        private void GenerateTextList(string textListName, VisualisationSegmentItem segmentItem, ISVNode folderNode)
        {
            if (segmentItem == null)
            {
                return;
            }

            if (segmentItem.EnumerationList == null || segmentItem.EnumerationList.Count == 0)
            {
                return;
            }

            var textListFolder = this.GetTextListFolder(folderNode);
            if (textListFolder.Children.Any(node => node.Name == textListName))
            {
                // don't need to create the text list if it already exists.
                return;
            }

            this.CreateNewTextList(textListName, segmentItem, textListFolder);
        }

        private ISVNode GetTextListFolder(ISVNode parentFolderNode)
        {
            if (parentFolderNode == null)
            {
                return null;
            }

            // The first sibling folder whose name contains _text_lists is used. The fallback
            // creates "<parent name>_text_lists", the same name CreateFolderNode uses.
            var textListFolderNode = parentFolderNode.Parent.Children.FirstOrDefault(
                node => node.Name.Contains(VisualisationCreation.TextListSuffix) && node.IsFolder);

            if (textListFolderNode != null)
            {
                return textListFolderNode;
            }

            // create the text list folder under the parent (already passed in) folder
            var textListFolderName = parentFolderNode.Parent.Name + VisualisationCreation.TextListSuffix;
            var textListFolderGuid = this.CreateFolderUnderItem(textListFolderName, parentFolderNode.Parent.ObjectGuid);
            textListFolderNode = this.CodesysInterface.StructuredView.GetNode(textListFolderGuid);

            return textListFolderNode;
        }

        private void CreateNewTextList(string textListName, VisualisationSegmentItem segmentItem, ISVNode textListFolder)
        {
            if (segmentItem == null || textListFolder == null)
            {
                return;
            }

            // we need to make a new text list based upon the contents of the enumeration list
            var newObjectFactory = (IObjectFactory)ComponentManager.Singleton.CreateInstance(this.textListFactoryGuid);

            var newObject = (ITextListObject)newObjectFactory.Create();

            // IDs keep the original index. For example, ["Off", "Ramp", "Dwell"] with "Ramp"
            // excluded gives ID "0" Off and ID "2" Dwell. ExcludedEnumerations must not be null,
            // and exclusion is by text, so all equal texts are dropped.
            var numberOfItems = segmentItem.EnumerationList.Count;
            var indexInNewArray = 0;
            for (int i = 0; i < numberOfItems; i++)
            {
                // if this item is to be excluded from the list - don't write anything.
                if (segmentItem.ExcludedEnumerations.Contains(segmentItem.EnumerationList[i]))
                {
                    continue;
                }

                // if it is not excluded - then add a new line and write it
                newObject.AddEmptyRow();
                var newText = newObject.GetTextListRowAt(indexInNewArray++);
                newText.ID = i.ToString(CultureInfo.InvariantCulture); // this keeps the indexes the same regardless of the excluded items list
                newText.Default = segmentItem.EnumerationList[i];
            }

            var guidForTextList = Guid.NewGuid();

            // the active application prefixes the text list
            textListFolder.AddObject(guidForTextList, newObject, textListName, -1);
            newObjectFactory.ObjectCreated(this.CodesysInterface.PrimaryProjectHandle, guidForTextList);
        }

        private void CreateOutputVisualisation(ISVNode folderNode, IEnumerable<IVisualObject> rowList)
        {
            if (rowList == null)
            {
                return;
            }

            this.waitDialog.SetDisplayMessage(Properties.Resources.CreatingOutputMessage);

            var visualisationIdentifier = CreateVisuAssistant.CreateVisualisationInFolder(folderNode, this.visualisationName, this.CodesysInterface.PrimaryProjectHandle);
            this.CreateHorizontalScrollButton(visualisationIdentifier, true);
            this.CreateHorizontalScrollButton(visualisationIdentifier, false);
            this.AddDeclarationToVisualisation(visualisationIdentifier, true, false, false, false, false);

            // background grid.
            this.CreateBackgroundGrid(visualisationIdentifier);
            
            // create the headers here
            for (var i = 1; i <= this.numberOfColumns; i++)
            {
                // Header cells are numbered 1 .. numberOfColumns, and the row-header column gets
                // none.
                this.CreateHeaderRows(visualisationIdentifier, i);
            }
            
            var numberOfBoxes = 0;
            foreach (var row in rowList)
            {
                // the only thing being added to the output visualisation is the row - but the most of the details are 
                // encapsulated within the row. We will add headers and background grids though.
                // the row class will create the text boxes and button dialogs when it is built.
                this.AddRowToVisualisation(row.MetaObject.Name, visualisationIdentifier);
                numberOfBoxes++;
            }

            // A scroll bar is added only when there are more rows than fit in the visible window.
            if (numberOfBoxes > this.numberOfRows)
            {
                this.CreateVerticalScrollBar(visualisationIdentifier);
            }
        }

        private void CreateBackgroundGrid(Guid visualisationIdentification)
        {
            this.waitDialog.SetDisplayMessage(Properties.Resources.CreateBackgroundGridMessage);

            // add empty background boxes here.
            for (int j = 0; j < this.numberOfColumns; j++)
            {
                for (int i = 0; i < this.numberOfRows; i++)
                {
                    // This makes numberOfColumns * numberOfRows cells, with none under the
                    // row-header column.
                    this.GenerateEmptyTextBox(j, i, visualisationIdentification);
                }
            }
        }

        private void CreateVerticalScrollBar(Guid visualGuid)
        {
            this.waitDialog.SetDisplayMessage(Properties.Resources.AddingScrollBarMessage);
            // With 8 columns of 80 px and a 120 px header, x is 8 * 80 + 120 + 7 = 767. The height
            // (numberOfRows + 1) * height spans the header cells plus the visible rows.
            var positionX = (this.numberOfColumns * this.widthInPixels) + HeaderColumnWidth + 7;
            var height = (this.numberOfRows + 1) * this.heightInPixels;
            // The maximum is total rows minus visible rows when positive, else 0, and the SEL
            // keeps the UINT subtraction from going below zero. For example, 15 rows with 10
            // visible give 5. cuiTotalRows holds numberOfRows, the visible count.
            var maxString = string.Format(
                CultureInfo.CurrentCulture, 
                "SEL({0}.{1} > {2}, 0, {0}.{1} - {2})", 
                VisualisationCreation.LocalProgrammerName, 
                "_uiCurrentNumberOfRows", 
                "cuiTotalRows");

            var scrollBar = new ScrollBarCreator
                                {
                                    Position =
                                        new Rectangle(positionX, 0, 30, height),
                                    PageSize = 1, 
                                    MinimumValue = "0", 
                                    MaximumValue = maxString,
                                    Value = VerticalScrollCounter
                                };

            var scrollBarElement = scrollBar.CreateVisualElement("VerticalBar");
            scrollBarElement.Identification = Guid.NewGuid();
            var visualisationProperties = this.CodesysInterface.GetObject(visualGuid, true);
            var theVisualisation = (IVisualObject)visualisationProperties.Object;
            AddElementToVisualisation(scrollBarElement, theVisualisation);
            this.CodesysInterface.CommitAndReleaseObject(visualisationProperties);
        }

        private void AddScrollButtonToVisualisation(Guid visualGuid, string buttonDirection, Rectangle positionRectangle)
        {
            // The two buttons are almost identical each just calling different methods
            // when they are pressed.
            var boxName = buttonDirection;
            boxName += "ScrollButton";
            var newButtonCreator = new ButtonCreatorEnhancement();

            var methodName = "VisualisationScroll" + buttonDirection;
            // Only the right scroll call receives cuiTotalColumns.
            var maxColumnArg = buttonDirection == "Right" ? ", cuiTotalColumns" : string.Empty;
            var action = (ISTSnippetInputActionCreator)this.ActionsFactory.CreateInstance(StructuredTextInputActionType);
            action.STSnippet = LocalProgrammerName + "." + methodName + "(" + SegmentMarker + maxColumnArg + ");";
            newButtonCreator.Position = positionRectangle;
            // These names must match ArrowImagePoolName and the item names "LeftArrow" and
            // "RightArrow" added in AddImagesToImagePool.
            newButtonCreator.BitmapID = ArrowImagePoolName + "." + buttonDirection + "Arrow";
            newButtonCreator.VerticalImageAlignment = ImageVerticalOrientation.center;
            newButtonCreator.HorizontalImageAlignment = buttonDirection == "Right" ? ImageHorizontalOrientation.Right : ImageHorizontalOrientation.left;
            newButtonCreator.AddInputAction(action, VisualisationCreation.ActionOnMouseClick);

            // add the button to the visu
            var newButtonElement = newButtonCreator.CreateVisualElement(boxName);
            var visualisationProperties = this.CodesysInterface.GetObject(visualGuid, true);
            var theVisualisation = (IVisualObject)visualisationProperties.Object;
            AddElementToVisualisation(newButtonElement, theVisualisation);
            this.CodesysInterface.CommitAndReleaseObject(visualisationProperties);
        }

       
        private void AddDeclarationToVisualisation(Guid visualGuid, bool topLevelVisualisation, bool timeRow, bool wideString, bool goback, bool rowIsBool)
        {
            // open up the guid and add in the declarations for the time array
            var visualisationProperties = this.CodesysInterface.GetObject(visualGuid, true);
            var theVisualisation = (IVisualObject)visualisationProperties.Object;
            // Every visualisation gets the programmer interface. Time is checked before wide
            // string, and the go-back and BOOL arrays are only declared in the last branch.
            var declaration = InitialDeclaration(topLevelVisualisation);
            if (topLevelVisualisation)
            {
                declaration += TopLevelDeclaration();
            }
            else if (timeRow)
            {
                declaration += TimeRowDeclaration();
            }
            else if (wideString)
            {
                declaration += WideStringDeclaration();
            }
            else
            {
                // add the temporary title variable 
                var goBackExtraCode = goback ? "\t" + GoBackArrayName + " : ARRAY[0 .. " + numberOfColumns + "] OF INT;" + Environment.NewLine +
                    "\t" + DialogInUseVariable + ": ARRAY[0 .. " + numberOfColumns + "] OF BOOL;" + Environment.NewLine : string.Empty;

                var boolString = ExtraBoolDeclaration(rowIsBool);

                // Arrays run 0 .. numberOfColumns, one longer than the slots 0 .. numberOfColumns
                // - 1 used by columns 1 .. numberOfColumns.
                declaration += string.Format(CultureInfo.InvariantCulture, "{0}{0}VAR{0}\t{1} : STRING;{0}{2}{0}{3}END_VAR", Environment.NewLine, TemporaryTitleVariable, goBackExtraCode, boolString);
            }
            
            theVisualisation.Interface.Text = declaration;
            this.CodesysInterface.CommitAndReleaseObject(visualisationProperties);
        }

        private string InitialDeclaration(bool topLevelVisualisation)
        {
            // Rows take uiSegment and uiScrollVertical as VAR_IN_OUT. The output visualisation
            // declares them as VAR in TopLevelDeclaration and hands them down through the frames.
            var topLevelString = topLevelVisualisation ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0}\t{1} : UINT;{0}\t{2} : UINT;", Environment.NewLine, VisualisationCreation.SegmentMarker, VisualisationCreation.VerticalScrollCounter);
            // The data type is the upper-cased programmer name plus DATA. For example, programmer
            // "Prog" gives "setpointProgrammerFB : Prog" and "stProgramData : PROGDATA".
            return string.Format(
                CultureInfo.CurrentCulture, 
                "VAR_IN_OUT{0}\t{1} : {2};{0}\t{3} : {4}DATA;{5}{0}END_VAR", 
                Environment.NewLine, 
                VisualisationCreation.LocalProgrammerName, 
                this.ProgrammerName, 
                VisualisationCreation.LocalProgrammerData, 
                this.ProgrammerName.ToUpperInvariant(), 
                topLevelString);
        }

        private string WideStringDeclaration()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}{0}VAR{0}\tsTemp : ARRAY [0 .. {1}] OF STRING;{0}\t{2} : ARRAY [0 .. {1}] OF BOOL;{0}\t{3} : STRING;{0}END_VAR",
                Environment.NewLine,
                numberOfColumns,
                DialogInUseVariable,
                TemporaryTitleVariable);
        }

        private string TimeRowDeclaration()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "{0}{0}VAR{0}\tsTemp : ARRAY [0 .. {1}] OF STRING; {2}{0}\tltTemp : ARRAY[0 .. {1}] OF LTIME; {3}{0}\t{4} : ARRAY [0 .. {1}] OF BOOL;{0}\t{5} : STRING;{0}END_VAR",
                Environment.NewLine,
                numberOfColumns,
                "(* Used as temporary storage for time inputs *)",
                "(* Used as temporary storage for time outputs *)",
                DialogInUseVariable,
                TemporaryTitleVariable);
        }

        private string TopLevelDeclaration()
        {
            // cuiTotalRows holds the visible row count and feeds the scroll bar maximum.
            var returnString = string.Format(
                CultureInfo.CurrentCulture, 
                "{0}{0}VAR CONSTANT{0}\tcuiTotalColumns : UINT := {1};{0} cuiTotalRows : UINT := {2};{0}END_VAR", 
                Environment.NewLine, 
                this.numberOfColumns.ToString(CultureInfo.InvariantCulture), 
                this.numberOfRows.ToString(CultureInfo.InvariantCulture));
            returnString += string.Format(
                CultureInfo.CurrentCulture, 
                "{0}VAR{0}\t{1} : UINT;{0}\t{2} : UINT;{0}END_VAR", 
                Environment.NewLine, 
                VisualisationCreation.SegmentMarker, 
                VisualisationCreation.VerticalScrollCounter);
            return returnString;
        }

        // does the row item need this extra code.
        private string ExtraBoolDeclaration(bool generateDeclaration)
        {
            if (!generateDeclaration)
            {
                return string.Empty;
            }

            var viableColumns = " : ARRAY[0 .. " + numberOfColumns + "]";
            var retString = "\t" + BufferFlagArrayName + viableColumns + " OF BOOL;" + Environment.NewLine;
            retString += "\t" + DisplayIntegerArrayName + viableColumns + " OF INT;" + Environment.NewLine;
            retString += "\t" + BufferIntegerArrayName + viableColumns + " OF INT;" + Environment.NewLine;

            return retString;
        }
        private void CreateHeaderRows(Guid visualGuid, int boxNumber)
        {
            this.waitDialog.SetDisplayMessage(Properties.Resources.CreatingHeaderRowsMessage);
            var visualisationProperties = this.CodesysInterface.GetObject(visualGuid, true);
            var theVisualisation = (IVisualObject)visualisationProperties.Object;

            // Column k sits at (k - 1) * width + SpacingOffset + 1 + HeaderColumnWidth. For
            // example, header 120 and width 80 put column 3 at 286, and box 0 would sit at 6.
            var horizontalOffset = boxNumber == 0 ? VisualisationCreation.SpacingOffset + 1 : (boxNumber - 1) * this.widthInPixels + (VisualisationCreation.SpacingOffset + 1 + this.HeaderColumnWidth);
            var headerName = "HeaderCell" + boxNumber;
            var headerObject = new TextFieldCreatorEnhancement();
            var actualWidth = boxNumber == 0 ? this.HeaderColumnWidth : this.widthInPixels;
            headerObject.Position = new Rectangle(horizontalOffset, 0, actualWidth, this.heightInPixels);
            headerObject.Text = "%u";
            // Header cell k shows uiSegment + k, while cells in column k address array element
            // uiSegment + k - 1. The segment number shown is therefore one above the array index,
            // and the dialog title built on click uses the same shown number.
            headerObject.TextVariableExpression = string.Format(CultureInfo.CurrentCulture, "(uiSegment + {0})", boxNumber);
            if (!this.UseDefaultFont)
            {
                this.AssignFontToItem(headerObject);
            }

            var createdHeaderBox = headerObject.CreateVisualElement(headerName);
            createdHeaderBox.Identification = Guid.NewGuid();
            AddElementToVisualisation(createdHeaderBox, theVisualisation);
            this.CodesysInterface.CommitAndReleaseObject(visualisationProperties);
        } 

        private void AddRowToVisualisation(string rowName, Guid visualGuid)
        {
            var handle = this.CodesysInterface.PrimaryProjectHandle;
            var visualisationProperties = this.CodesysInterface.GetObject(visualGuid, true);
            var theVisualisation = (IVisualObject)visualisationProperties.Object;

            // positionX is AS - beginning of body box + length of all column boxes -1 for the end border.
            var rowWidth = (this.numberOfColumns * this.widthInPixels) + this.HeaderColumnWidth;
            var frameCreator = new FrameCreatorEnhancement();
            frameCreator.SetContainedVisualizations(new[] { rowName }, handle, this.ApplicationGuid());
            frameCreator.Position = new Rectangle(
                VisualisationCreation.HorizontalPosition, 
                0, 
                rowWidth, 
                this.heightInPixels);
            // The four parameters are passed by the same name. They must match the VAR_IN_OUT
            // names declared by InitialDeclaration in every row and the variables declared in the
            // output visualisation.
            frameCreator.SetVisualizationParameter(rowName, 
                VisualisationCreation.LocalProgrammerName, 
                VisualisationCreation.LocalProgrammerName);
            frameCreator.SetVisualizationParameter(rowName, 
                VisualisationCreation.LocalProgrammerData, 
                VisualisationCreation.LocalProgrammerData);
            frameCreator.SetVisualizationParameter(rowName, 
                VisualisationCreation.SegmentMarker, 
                VisualisationCreation.SegmentMarker);
            frameCreator.SetVisualizationParameter(rowName, 
                VisualisationCreation.VerticalScrollCounter, 
                VisualisationCreation.VerticalScrollCounter);

            // getting annoying discovered a few bugs in the tricksy absolute and relative check boxes
            frameCreator.AbsoluteMovementX = string.Empty;

            // visu manager scroll bar is no good we will need to do our own here for now it is smool.
            frameCreator.AbsoluteMovementY = string.Format(
                CultureInfo.CurrentCulture, 
                                "SEL(({0}.{1}[{2}] <= {5} + {3}) AND ({0}.{1}[{2}] > {5}), 0, ({0}.{1}[{2}]  - {5})*{4})", 
                VisualisationCreation.LocalProgrammerName, 
                                RowNumbersArrayName, 
                rowNumber, 
                                this.numberOfRows, 
                                this.heightInPixels, 
                                VisualisationCreation.VerticalScrollCounter);
            // Only rows with uiScrollVertical < n <= uiScrollVertical + numberOfRows are shown, n
            // being this frame's entry in _auiRowNumbers. The offset set above moves such a row
            // down by (n - uiScrollVertical) * height, so n = uiScrollVertical + 1 lands one cell
            // below y 0, under the header cells. For example, height 30, scroll 2 and n 5 give 90.
            // SEL returns its last argument only when the condition is TRUE, so rows outside the
            // window keep offset 0 and get TRUE here, which hides them.
            frameCreator.InvisibleExpression = string.Format(
                CultureInfo.CurrentCulture, 
                "SEL(({0}.{1}[{2}] <= {4} + {3}) AND ({0}.{1}[{2}] > {4}), TRUE, FALSE)", 
                VisualisationCreation.LocalProgrammerName, 
                RowNumbersArrayName, 
                rowNumber, 
                this.numberOfRows, 
                VisualisationCreation.VerticalScrollCounter);
            var frameElement = frameCreator.CreateVisualElement(rowName);

            AddElementToVisualisation(frameElement, theVisualisation);
            // rowNumber is never reset, so the frame added n-th by this instance reads
            // _auiRowNumbers[n - 1], counting across calls.
            this.rowNumber++;
            this.CodesysInterface.CommitAndReleaseObject(visualisationProperties);
        }

        private void CreateHorizontalScrollButton(Guid visuGuid, bool leftButton)
        {
            // if this width is odd then there is a middle "segment" over which the numbers will be centered
            // this is used to set the comparison on the number of segments.
            var isEven = this.HeaderColumnWidth % 2 == 0;

            // if this width is odd - we need 1 extra pixel to properly center the button over the box centered over the header
            // text box.
            var beginningBuffer = 0;
            if (!isEven)
            {
                beginningBuffer++;
            }

            // both buttons are located either side of the header number.  For uneven header widths we need the buttons to be
            // the same size.
            var startLocation = leftButton ? 2 : this.HeaderColumnWidth / 2 + beginningBuffer + 2;
            // Example: header 121 gives a left button at x 2 with width 61 and a right button at x
            // 63 with width 60. Header 120 gives x 2 width 60 and x 62 width 60. The two buttons
            // always meet without a gap.
            var width = this.HeaderColumnWidth / 2 + (leftButton ? beginningBuffer : 0);

            var buttonBounds = new Rectangle(
                startLocation, 
                0, 
                width,
                this.heightInPixels);
            var direction = leftButton ? "Left" : "Right";

            this.AddScrollButtonToVisualisation(visuGuid, direction, buttonBounds);
        }

        private ISVNode CreateFolderNode(string folderName)
        {
            // Joining the commands into one - creating a folder off nothing
            // seems in general fraught with failure.
            var newFolderGuid = this.CreateFolder(folderName);

            var structuredView = this.CodesysInterface.StructuredView;
            // Rows go under "<name>_Subitems". The output visualisation and the
            // "<name>_text_lists" folder sit beside it under "<name>".
            var subfolderName = folderName + "_Subitems";
            var subfolderGuid = this.CreateFolderUnderItem(subfolderName, newFolderGuid);
            var folderNode = structuredView.GetNode(subfolderGuid);

            if (folderNode == null)
            {
                // it already existed - need something else.
                var pouNavControl = this.CodesysInterface.PouNavigatorControl;
                if (pouNavControl == null)
                {
                    return null;
                }

                var nodes = pouNavControl.AllSVNodes;
                folderNode = nodes.FirstOrDefault(node => node.ObjectGuid == subfolderGuid);
            }

            // while we are at it also create a text list brute force sub folder parallel to the subfolder
            this.CreateFolderUnderItem(folderName + VisualisationCreation.TextListSuffix, newFolderGuid);
            return folderNode;
        }

        /// <summary>
        /// Gets the application Guid from the project - will return guid.empty if nothing is found
        /// </summary>
        /// <returns>
        /// Application Guid value as a guid - or empty if not found.
        /// </returns>
        private Guid ApplicationGuid()
        {
            return this.CodesysInterface.ActiveApplicationGuid;
        }

        private void ImagePoolCreation(ISVNode folderNode)
        {
            var applicationNode = VisualisationCreation.FindApplicationUnderNode(folderNode);
            // Creation is skipped when a node of that name exists under the application. Without
            // an application, any node of that name in the POU navigator counts, compared
            // case-insensitively.
            if (applicationNode != null && CreateVisuAssistant.FindUnderNode(applicationNode, ArrowImagePoolName))
            {
                return;
            }

            if (applicationNode == null && this.FindInPouNavigator(ArrowImagePoolName))
            {
                return;
            }

            var newImagePoolObjectFactory = (IObjectFactory)ComponentManager.Singleton.CreateInstance(this.imagePoolFactoryGuid);
            var imagePool = (IImagePoolObject3)newImagePoolObjectFactory.Create();
            var imagePoolGuid = Guid.NewGuid();

            // sometimes we don't have an application node for whatever reason....but we still need to create the image pool
            // we need to make sure that we pass in an empty string as a parent node identifier.
            var parentNodeGuid = applicationNode != null ? applicationNode.ObjectGuid : Guid.Empty;
            var objectManager = this.CodesysInterface.ObjectManager;
            objectManager.AddObject(this.CodesysInterface.PrimaryProjectHandle, parentNodeGuid, imagePoolGuid, imagePool, VisualisationCreation.ArrowImagePoolName, -1);
            newImagePoolObjectFactory.ObjectCreated(this.CodesysInterface.PrimaryProjectHandle, imagePoolGuid);
            this.AddImagesToImagePool(imagePoolGuid);
        }

        private bool FindInPouNavigator(string name)
        {
            var pouNavigatorControl = this.CodesysInterface.PouNavigatorControl;
            if (pouNavigatorControl == null)
            {
                return false;
            }

            var allNodes = pouNavigatorControl.AllSVNodes;
            return allNodes.Any(node => node.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        private void AddImagesToImagePool(Guid imageObjectGuid)
        {
            var imagePoolMetaObject = this.CodesysInterface.GetObject(imageObjectGuid, true);
            if (imagePoolMetaObject == null)
            {
                throw new ObjectLoadException(this.CodesysInterface.PrimaryProjectHandle, imageObjectGuid, Properties.Resources.ExceptionLoadingMetaObjectImagePool);
            }

            var imagePool = (IImagePoolObject3)imagePoolMetaObject.Object;
            if (imagePool == null)
            {
                // The object is released before throwing so it is not left open.
                this.CodesysInterface.CommitAndReleaseObject(imagePoolMetaObject);
                throw new ObjectLoadException(this.CodesysInterface.PrimaryProjectHandle, imageObjectGuid, Properties.Resources.ExceptionLoadingObjectFromMetaObject);
            }

            var pathToArrow = CreateVisuAssistant.ExtractArrowImage("LeftArrow");
            imagePool.AddNewItem("LeftArrow", pathToArrow, true, false, AutoUpdateMode.NoUpdate);
            // Each extracted file is deleted straight after it is added.
            File.Delete(pathToArrow);

            pathToArrow = CreateVisuAssistant.ExtractArrowImage("RightArrow");
            imagePool.AddNewItem("RightArrow", pathToArrow, true, false, AutoUpdateMode.NoUpdate);
            File.Delete(pathToArrow);

            this.CodesysInterface.CommitAndReleaseObject(imagePoolMetaObject);
        }

        /// <summary>
        /// This method handles assignment of the fonts for text fields, buttons and combo
        /// boxes.  Since these elements all have different interfaces it is simplest to create the
        /// interface just for the purpose of this method.
        /// </summary>
        /// <param name="item">
        /// IVisual element which supports the IFontAssignment method
        /// </param>
        private void AssignFontToItem(IFontAssignment item)
        {
            if (item == null)
            {
                return;
            }

            item.FontName = this.FontName;
            item.FontSize = this.FontSize;
            item.FontStyle = this.FontStyle;
            item.FontColor = this.FontColor;
        }
        #endregion
    }
}
