/*
 * Builds CoDeSys visualisations for a programmer definition and supplies the tree, naming and
 * resource helpers the generator uses. CreateVisualisation looks up the programmer through a
 * CodesysHookImplementation and shows NameVisualisationForm to get dimensions and font. It turns
 * each non-empty segment item type into one or more VisualisationSegmentItem rows and resolves the
 * library namespace that qualifies the programmer name. Everything then goes to
 * VisualisationCreation. A segment type with one item becomes one scalar row; a segment type with
 * several items is treated as a structure and expanded member by member. Each helper that needs
 * the hook creates a new CodesysHookImplementation per call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.VisualObject;
using CodesysHook;
using EPLCPluginCommon;
using ProgrammerInterface;
using VisualisationEnhancement.Annotations;
using VisualisationGenerator.Properties;

namespace VisualisationGenerator
{
    public static class CreateVisuAssistant
    {
        #region Fields

        /// <summary>
        /// Member name that is skipped when a structure-typed segment item is expanded into rows.
        /// </summary>
        private const string SetpointHeader = "SetpointHeader";
        /// <summary>
        /// Language-neutral name attribute, read when the culture-specific attribute is absent or
        /// empty.
        /// </summary>
        private const string NameAttribute = "E_SPP.name.default";

        #endregion

        #region Methods

        /// <summary>
        /// Recursively travels down tree to see if parameter ISVNode is in owned in tree somewhere
        /// </summary>
        /// <param name="node">Any node in the tree</param>
        /// <param name="programmerId">ID of programmer to find.</param>
        /// <returns>True if node is in node tree somewhere</returns>
        public static bool ProgrammerIsInTree(ISVNode node, Guid programmerId)
        {
            // A null node counts as not found, so callers may pass an unset root.
            if (null == node)
            {
                return false;
            }

            // The search is depth-first: the node's own object GUID is tested before any child is
            // visited.
            if (node.ObjectGuid == programmerId)
            {
                return true;
            }

            if (node.ChildCount <= 0)
            {
                return false;
            }
            else
            {
                // The loop returns on the first child subtree that matches, so later siblings are
                // not visited.
                foreach (var child in node.Children)
                {
                    if (ProgrammerIsInTree(child, programmerId))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Traverses the tree seeing if a node under the parameter node has the
        /// requested name
        /// </summary>
        /// 
        /// <param name="node">node to search under</param>
        /// <param name="name">Name of node</param>
        /// 
        /// <returns>True if any node under the node has the specified name</returns>
        public static bool FindUnderNode(ISVNode node, string name)
        {
            // Names are compared with exact, case-sensitive string equality, and the start node
            // itself counts as a match.
            if (node.Name == name)
            {
                return true;
            }

            // The aggregate ORs the result of every child with the non-short-circuit operator, so
            // all subtrees are searched even after a match. A node with no children yields false.
            return node.ChildCount > 0 && node.Children.Aggregate(false, (current, child) => current | FindUnderNode(child, name));
        }

        /// <summary>
        /// Extracts the image embedded in this assembly to a temporary location so
        /// it can be loaded.
        /// </summary>
        /// <param name="arrowType">Type of arrow required.</param>
        /// <returns>File name of temporary location in local filesystem where file was written to.</returns>
        public static string ExtractArrowImage(string arrowType)
        {
            // The manifest resource name is the resource namespace plus the bitmap file name. For
            // example, arrowType "Up" gives VisualisationGenerator.Resources.Up.bmp.
            var arrowBitmap = arrowType + ".bmp";
            var resourceFilename = @"VisualisationGenerator.Resources." + arrowBitmap;

            string ret;
            using (Stream stream =
                Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceFilename))
            {
                // A missing resource yields a null stream. The exception message includes the
                // bitmap name, so the requested arrow type can be identified.
                if (null == stream)
                {
                    throw new ArgumentNullException(Resources.ArrowStreamArgumentNullException + arrowBitmap);
                }

                // The file is written directly into the user's temp directory under its bitmap
                // name, so repeated calls with the same arrow type overwrite the same file.
                string locationBaseDirectory = Path.GetTempPath();
                ret = locationBaseDirectory + arrowBitmap;
                // The buffer is sized from the stream length, so the whole resource is held in
                // memory before it is written out.
                var arrowImage = new byte[stream.Length];
                stream.Read(arrowImage, 0, arrowImage.Length);
                File.WriteAllBytes(ret, arrowImage);
            }

            return ret;
        }

        /// <summary>
        /// Given a particular signature, this retrieves the recorded friendly name for this
        /// item if it is available.  If it is not available, then the orgName (if available).
        /// Will return orgName if present in any case, or empty string.
        /// </summary>
        /// <param name="signature">Signature for which to get names</param>
        /// <returns>Name</returns>
        public static string FetchFriendlyNameFromSignature(ISignature signature)
        {
            // A null signature gives an empty string rather than an exception.
            if (null == signature)
            {
                return string.Empty;
            }

            var name = string.Empty;
            // The culture-specific key uses the first two characters of the current UI culture's
            // IETF tag. For example, en-GB gives E_SPP.name.en.
            var attributeValue = @"E_SPP.name." + CultureInfo.CurrentUICulture.IetfLanguageTag.Substring(0, 2);
            if (!string.IsNullOrEmpty(attributeValue))
            {
                name = signature.GetAttributeValue(attributeValue);
            }

            // Fallback order is the culture-specific name, then the default-language name, then
            // OrgName.
            if (string.IsNullOrEmpty(name))
            {
                name = signature.GetAttributeValue(NameAttribute);
            }

            if (string.IsNullOrEmpty(name))
            {
                // OrgName is the final fallback and may itself be null or empty; it is returned as
                // it is.
                name = signature.OrgName;
            }

            return name;
        }

        /// <summary>
        /// Creates a visualisation in the folder of applications node.
        /// </summary>
        /// <param name="folderNode">Folder to put visu in.</param>
        /// <param name="visuName">Name of visualisation.</param>
        /// <param name="projectHandle">Project handle.</param>
        /// <returns>Visualisation object id.</returns>
        public static Guid CreateVisualisationInFolder(ISVNode folderNode, string visuName, int projectHandle)
        {
            // Component type GUID that the ComponentManager uses to create the object factory for
            // the new visual object.
            var visualisationElementGuid = new Guid("{C351E8A2-C063-47de-A429-EE0BED555955}");
            var factory = (IObjectFactory)ComponentManager.Singleton.CreateInstance(visualisationElementGuid);
            var visu = (IVisualObject)factory.Create();
            // The object GUID is generated here, not by the factory. The same GUID is used when
            // adding the object to the folder and in the ObjectCreated notification.
            var createdVisuGuid = Guid.NewGuid();
            folderNode.AddObject(createdVisuGuid, visu, visuName, -1);
            // The factory is notified only after the object has been added under the folder node,
            // using the given project handle.
            factory.ObjectCreated(projectHandle, createdVisuGuid);
            return createdVisuGuid;
        }

        /// <summary>
        /// Gets the hungarian prefix for debug based on variable type
        /// </summary>
        /// <param name="variableType">Variable  Type for which to get hungarian prefix</param>
        /// <returns>Correct hungarian prefix for debugging variable type.</returns>
        public static string GetHungarianPrefix(string variableType)
        {
            // Types are upper-cased with the invariant culture, so "dint" and "DInt" both give
            // "di". A null type throws here.
            switch (variableType.ToUpper(CultureInfo.InvariantCulture))
            {
                case "BOOL":
                    return "x";

                case "BYTE":
                    return "by";

                case "DINT":
                    return "di";

                case "DWORD":
                    return "dw";

                case "INT":
                    return "i";

                case "LINT":
                    return "li";

                case "LREAL":
                    return "lr";

                case "LTIME":
                    return "lt";

                case "LWORD":
                    return "lw";

                case "REAL":
                    return "r";

                case "SINT":
                    return "si";

                case "STRING":
                    return "s";

                case "TIME":
                    return "t";

                case "UDINT":
                    return "udi";

                case "UINT":
                    return "ui";

                case "ULINT":
                    return "uli";

                case "USINT":
                    return "usi";

                case "WORD":
                    return "w";

                case "WSTRING":
                    return "ws";

                // Any type not listed above, including structure or enumeration type names, gets
                // the same prefix as UINT.
                default:
                    return "ui";
            }
        }

        /// <summary>
        /// Creates a tooltip for given control with specified text.
        /// </summary>
        /// <param name="control">Control to create tooltip.</param>
        /// <param name="displayText">Text to display on tooltip.</param>
        public static void CreateToolTipOnItem(Control control, string displayText)
        {
            // A null control or empty text leaves the control without a tooltip.
            if (control == null || string.IsNullOrEmpty(displayText))
            {
                return;
            }

            // A new ToolTip component is created on every call. Delays are in milliseconds, and
            // ShowAlways shows the tip even when the parent form is not active.
            var toolTipForButton = new ToolTip
            {
                AutoPopDelay = 5000,
                InitialDelay = 1000,
                ReshowDelay = 500,
                ShowAlways = true
            };
            toolTipForButton.SetToolTip(control, displayText);
        }

        /// <summary>
        /// Checks to see if project has finished its initial load..
        /// </summary>
        /// <returns>True if project has finished intial load.</returns>
        public static bool ProjectIsFullyLoaded()
        {
            // Nothing is cached; each call asks a fresh hook instance.
            var hook = new CodesysHookImplementation();
            return hook.HasProjectFinishedLoading();
        }

        /// <summary>
        /// Gets a list of _all_ programmers that were handed back from the codesys
        /// query function.
        /// </summary>
        internal static IEnumerable<string> GetListOfProgrammers()
        {
            // The hook is queried here, but the Select/Where chain is lazy, so the filter runs
            // again each time the returned sequence is enumerated.
            var hook = new CodesysHookImplementation();
            var programmers = hook.GetAllProgrammers();
            // Only programmers with at least one segment item type are offered. This order is the
            // subcommand and batch index order.
            return programmers.Select(meta => meta.Object as IProgrammerDefinition).Where(prog => prog.SegmentItemTypeDefinitions.Count > 0).Select(prog => prog.ProgrammerName);
        }

        /// <summary>
        /// Creates a visualisation for the programmer.
        /// </summary>
        /// <param name="programmerName">Name of programmer for which to create visu.</param>
        internal static void CreateVisualisation(string programmerName)
        {
            VisualisationDimensions dimensions;
            FontInformation fontInformation;

            // The lookup matches on the metadata object's name. An unknown name makes the method
            // return without creating anything.
            var programmer = GetProgrammer(programmerName);
            if (null == programmer)
            {
                return;
            }

            // Cancelling the wizard, or finishing it without dimensions, aborts before any project
            // object is created.
            if (!LaunchWizard(programmer, out dimensions, out fontInformation))
            {
                return;
            }

            var channels = new List<VisualisationSegmentItem>();
            // Segment item types with no items produce no rows. The one-item check below decides
            // between a scalar row and a structure expansion.
            foreach (var segmentItem in programmer.SegmentItemTypeDefinitions.Where(segmentItem => segmentItem.Items.Count > 0))
            {
                // With exactly one item, CreateVisualisationSegmentItem cannot return null here,
                // because the filter above guarantees at least one item.
                if (segmentItem.Items.Count == 1)
                {
                    channels.Add(CreateVisualisationSegmentItem(segmentItem));
                }
                else
                {
                    // With several items, each member except the setpoint header is appended to
                    // channels in item order.
                    CreateVisualisationSegmentItemsFromStruct(segmentItem, channels);
                }
            }

            // The programmer name is qualified with the library namespace. For example, namespace
            // Lib and programmer Prog give Lib.Prog; when no namespace is found, the bare name is
            // used.
            var namespaceStringPrefix = GetNamespace(programmer);
            var programmerFullName = programmerName;
            if (!string.IsNullOrEmpty(namespaceStringPrefix))
            {
                programmerFullName = namespaceStringPrefix + "." + programmerName;
            }

            // The constructor takes row height, column width, column count and row count, in that
            // order.
            var visualisationCreator = new VisualisationCreation(dimensions.RowHeightInPixels,
                                                dimensions.ColumnWidthInPixels,
                                                dimensions.NumberOfColumns,
                                                dimensions.NumberOfRows)
            {
                ProgrammerName = programmerFullName,
                BaseFolderId = dimensions.BaseFolderIdentifier,
                HeaderColumnWidth = dimensions.HeaderColumnWidthInPixels
            };

            // Null font information means the wizard kept the default font. Otherwise name, size
            // and style are copied, and the colour is copied only when one is present.
            if (null == fontInformation)
            {
                visualisationCreator.UseDefaultFont = true;
            }
            else
            {
                visualisationCreator.UseDefaultFont = false;
                visualisationCreator.FontName = fontInformation.FontName;
                visualisationCreator.FontSize = fontInformation.FontSize;
                visualisationCreator.FontStyle = fontInformation.FontStyle;
                if (null != fontInformation.FontColor)
                {
                    visualisationCreator.FontColor = fontInformation.FontColor.Value;
                }
            }

            // All rows are passed in one call, together with the visualisation name chosen in the
            // wizard.
            visualisationCreator.CreateNewVisualisations(channels, dimensions.VisualisationName);
        }

        private static void CreateVisualisationSegmentItemsFromStruct(ISegmentItemType segmentItem, List<VisualisationSegmentItem> listOfSegmentItems)
        {
            // Row names are prefixed with the structure name. For example, structure Ramp and
            // member friendly name "Ramp Rate" give Ramp_Ramp_Rate.
            string baseName = segmentItem.Name + "_";
            // Excluded enumerations, text list and units come from the optional ISegmentItemType2
            // interface; without it they stay empty.
            var excluded = new System.Collections.ObjectModel.Collection<string>();
            var edit = segmentItem as ISegmentItemType2;
            var textListName = string.Empty;
            var unitType = string.Empty;
            if (edit != null)
            {
                if (edit.ExcludedEnumerations != null)
                {
                    foreach (string enumeration in edit.ExcludedEnumerations)
                    {
                        excluded.Add(enumeration);
                    }
                }

                textListName = edit.TextList;
                unitType = edit.Units;
            }

            // One exclusion collection, text list and unit value are shared by every member row of
            // this structure.
            listOfSegmentItems.AddRange(from item in segmentItem.Items
                                        where item.Name != SetpointHeader
                                        select new VisualisationSegmentItem
                                        {
                                            // Members all get the prefix "st" and record their
                                            // parent structure's name and type. Variable names
                                            // pass through ShimItemName, and units apply only to
                                            // IEC numeric member types.
                                            DisplayName = item.FriendlyName,
                                            HungarianPrefix = "st",
                                            ParentStructureName = segmentItem.Name,
                                            ParentStructureType = segmentItem.TypeName,
                                            RowName = baseName + item.FriendlyName.Replace(' ', '_'),
                                            VariableName = ShimItemName(item.Name, segmentItem.Name),
                                            VariableType = item.ItemDataType,
                                            EnumerationList = GetEnumerationList(item),
                                            ExcludedEnumerations = excluded,
                                            TextListName = textListName,
                                            Unit = IECValidationHelper.IsIECNumericType(item.ItemDataType) ? unitType : string.Empty,
                                            RealNumberFormat = GetFormatString(segmentItem, item)
                                        });
        }

        private static string GetFormatString(ISegmentItemType channel, IItemDefinition item)
        {
            // A format string is returned only when the segment type implements ISegmentItemType2
            // and the member has an IEC floating-point type; otherwise the result is empty.
            var channelEdit = channel as ISegmentItemType2;
            if (channelEdit == null)
            {
                return string.Empty;
            }

            return IECValidationHelper.IsIECFloatingPointType(item.ItemDataType) ? channelEdit.FormatString : string.Empty;
        }

        private static VisualisationSegmentItem CreateVisualisationSegmentItem(ISegmentItemType segmentItem)
        {
            // The optional edit interface supplies exclusions, text list, format string and units;
            // without it they all stay empty.
            var edit = segmentItem as ISegmentItemType2;
            var excluded = new System.Collections.ObjectModel.Collection<string>();
            var textListName = string.Empty;
            var formatString = string.Empty;
            var unitType = string.Empty;
            if (edit != null)
            {
                if (edit.ExcludedEnumerations != null)
                {
                    foreach (string enumeration in edit.ExcludedEnumerations)
                    {
                        excluded.Add(enumeration);
                    }
                }

                textListName = edit.TextList;
                formatString = edit.FormatString;
                unitType = edit.Units;
            }

            // A type with no items, or a null item list, yields no row.
            if (null == segmentItem.Items || segmentItem.Items.Count <= 0)
            {
                return null;
            }

            // Only the first item is used. Its friendly name serves as both display and variable
            // name. Unlike structure members, the format string and units apply whatever the data
            // type.
            var item = segmentItem.Items[0];

            return new VisualisationSegmentItem
            {
                RowName = segmentItem.Name,
                DisplayName = item.FriendlyName,
                HungarianPrefix = GetHungarianPrefix(item.ItemDataType),
                VariableName = item.FriendlyName,
                VariableType = item.ItemDataType,
                EnumerationList = GetEnumerationList(item),
                ExcludedEnumerations = excluded,
                TextListName = textListName,
                Unit = unitType,
                RealNumberFormat = formatString
            };
        }

        private static System.Collections.ObjectModel.Collection<string> GetEnumerationList(IItemDefinition item)
        {
            // A null item gives a null list.
            if (item == null)
            {
                return null;
            }

            // A non-empty list from the item is returned as it is. A non-BOOL item without entries
            // returns its own list, which may be null or empty.
            if (item.EnumList != null && item.EnumList.Count > 0)
            {
                return item.EnumList;
            }

            // Special case: if this is a boolean without an enumlist, create
            // a false / true enm list.
            return !string.Equals(item.ItemDataType, @"BOOL", StringComparison.OrdinalIgnoreCase)
                ? item.EnumList
                : new System.Collections.ObjectModel.Collection<string> { @"FALSE", @"TRUE" };
        }

        private static string ShimItemName(string itemName, string segmentItemName)
        {
            // Renaming applies only to members of the structure named SegmentHeader; other
            // structures keep their item names unchanged.
            if (segmentItemName != @"SegmentHeader")
            {
                return itemName;
            }

            // Two header member names are mapped to different variable names, for example
            // eSegmentType becomes uiSegmentType; any other member name passes through.
            if (itemName == @"eSegmentType")
            {
                itemName = @"uiSegmentType";
            }

            if (itemName == @"uiGoBackCycles")
            {
                itemName = @"uiGoBackTimes";
            }

            return itemName;
        }

        private static bool LaunchWizard(IProgrammerDefinition programmer, out VisualisationDimensions dimensions, out FontInformation fontInformation)
        {
            // Pop wizard and decide upon some options.
            using (var wizard = new NameVisualisationForm(programmer))
            {
                // Both out parameters are set to null first, so every return path leaves them
                // assigned.
                dimensions = null;
                fontInformation = null;
                if (DialogResult.Cancel == wizard.ShowDialog())
                {
                    return false;
                }

                // A non-cancel result without dimensions is treated the same way as a cancel.
                if (wizard.Dimensions == null)
                {
                    return false;
                }

                dimensions = wizard.Dimensions;
                // Font information is built only when the user turned off the default font. The
                // three-argument constructor is used, so FontColor stays null.
                if (!wizard.UseDefaultFont)
                {
                    fontInformation = new FontInformation(wizard.FontName, wizard.FontSize, wizard.NonEnumeratedFontStyle);
                }

                return true;
            }
        }

        [CanBeNull]
        private static IProgrammerDefinition GetProgrammer(string name)
        {
            var hook = new CodesysHookImplementation();
            var allProgrammers = hook.GetAllProgrammers();
            // The match is on the metadata Name, exact and case-sensitive, and the first match
            // wins. An object that is not an IProgrammerDefinition also yields null.
            var metaObject = allProgrammers.FirstOrDefault(meta => meta.Name == name);
            return null == metaObject ? null : metaObject.Object as IProgrammerDefinition;
        }

        internal static string GetNamespace(IProgrammerDefinition programmer)
        {
            var hook = new CodesysHookImplementation();
            var libContexts = hook.GetLibraryContexts();
            // Library contexts are searched in the order the hook returns them. The first context
            // with a signature named like the programmer, ignoring case, supplies the namespace.
            foreach (IPreCompileContext libContext in libContexts)
            {
                IEnumerable<ISignature> allSignatures = libContext.AllSignatures;
                IEnumerable<ISignature> signatures = allSignatures.Where(sig => sig.Name.Equals(programmer.ProgrammerName, StringComparison.OrdinalIgnoreCase));
                if (signatures.Count() != 0)
                {
                    return libContext.Namespace;
                }
            }

            // When no library has a matching signature, the result is an empty string, which
            // CreateVisualisation treats as no namespace.
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// Carrier for the wizard's font choice; its properties are set only in the constructors.
        /// </summary>
        private class FontInformation
        {
            public FontInformation(string fontName, float fontSize, uint fontStyle, int? fontColor)
            {
                FontName = fontName;
                FontSize = fontSize;
                FontStyle = fontStyle;
                FontColor = fontColor;
            }

            public FontInformation(string fontName, float fontSize, uint fontStyle)
            {
                FontName = fontName;
                FontSize = fontSize;
                FontStyle = fontStyle;
            }

            public string FontName { get; private set; }

            public float FontSize { get; private set; }

            public uint FontStyle { get; private set; }

            /// <summary>
            /// Null when no colour was given; CreateVisualisation then leaves the creator's font
            /// colour untouched.
            /// </summary>
            public int? FontColor { get; private set; }
        }
    }
}
