/*
 * Runs the generator command once per test class against the demo project, then checks the objects
 * it created. OvenGeneration builds the project, runs subcommand 0 with the wizard answers, waits
 * for the building dialog to close, and records the referenced libraries. The tests read the
 * resulting folder, row visualisations, text lists and element properties through Host paths. The
 * last test runs subcommand 1 on the same project to add a second visualisation beside the first.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.ImagePool;
using _3S.CoDeSys.TextList;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualObject;
using HostExample;
using Xunit;

namespace VisualisationGenerator.Tests
{
    /// <summary>
    /// The demo project after a user ran the command for the library programmer: name "Oven",
    /// 5 visible rows of its 14, 3 columns, in the demo folder.
    /// </summary>
    public sealed class OvenGeneration
    {
        /// <summary>
        /// The path of names under which the Oven objects land, because FillWizard picks the demo
        /// folder by its guid.
        /// </summary>
        public const string Folder = "Device/Application/Visualisations/Oven";

        public OvenGeneration()
        {
            var project = DemoProject.Build();
            // Subcommand 0 with name "Oven", 5 rows, 3 columns, the demo folder chosen, and no
            // font family.
            Host.RunSubcommand(Host.CreateCommand(), 0, Host.FillWizard("Oven", "5", "3", true));
            // SpinUntil returns false once 5000 ms pass with the dialog still open; the result is
            // kept so a test can assert on it instead of the constructor throwing.
            BuildingDialogClosed = SpinWait.SpinUntil(() => !Application.OpenForms.OfType<BuildingVisualisationDialog>().Any(), 5000);
            // Read right after the Oven run, before any test in the class runs.
            Libraries = SystemInstances.Engine.LibraryLoader.GetReferencedLibraries(project.Handle, DemoProject.ApplicationGuid, null, null);
        }

        public bool BuildingDialogClosed { get; }

        public string[] Libraries { get; }
    }

    /// <summary>
    /// xUnit makes one OvenGeneration for the whole class, so generation runs once and every test
    /// reads the same project, including the objects the Mixer test adds.
    /// </summary>
    public class GenerationTests : IClassFixture<OvenGeneration>
    {
        private readonly OvenGeneration oven;

        public GenerationTests(OvenGeneration oven)
        {
            this.oven = oven;
        }

        [Fact]
        public void CommandBuildsRowsOutputTextListsImagePoolAndLibraries()
        {
            Assert.True(oven.BuildingDialogClosed);
            Assert.Equal(new[] { "Oven_Subitems", "Oven_text_lists", "Oven" }, Host.Node(OvenGeneration.Folder).Children.Select(node => node.Name));
            // All 14 rows get their own visualisation, even though only 5 are visible at a time.
            Assert.Equal(14, Host.Node(OvenGeneration.Folder + "/Oven_Subitems").ChildCount);

            var row = Host.Find<IVisualObject>(OvenGeneration.Folder + "/Oven_Subitems/Temperature_Oven");
            Assert.Contains("setpointProgrammerFB : E_SPP.SPP_Oven;", row.Interface.Text);
            Assert.Equal(4, row.VisualElemList.Count);
            Assert.False(row.MetaObject.IsToModify);

            var output = Host.Find<IVisualObject>(OvenGeneration.Folder + "/Oven");
            Assert.Contains("cuiTotalRows : UINT := 5;", output.Interface.Text);
            var names = output.VisualElemList.Cast<VisualElement>().Select(element => element.Name).ToList();
            Assert.Equal(new[] { "LeftScrollButton", "RightScrollButton" }, names.Take(2));
            // One background per visible cell: 5 rows × 3 columns = 15.
            Assert.Equal(15, names.Count(name => name.EndsWith("Back")));
            // One header cell per column.
            Assert.Equal(3, names.Count(name => name.StartsWith("HeaderCell")));
            Assert.Contains("Temperature_Oven", names);
            // With 5 of 14 rows visible, a vertical bar is expected, and it is the last element.
            Assert.Equal("VerticalBar", names.Last());

            Assert.Equal(new[] { "LeftArrow", "RightArrow" }, Host.Find<ImagePoolObject>("Device/Application/ArrowImagePool").Items.Select(item => item.Id));
            // The order matters here: the programmer library comes first, then the three libraries
            // the generator adds.
            Assert.Equal(new[] { DemoProject.ReferencedProgrammerLibrary, "VisuDialogs, * (System)", "Standard, * (System)", "EPLC Text List, 1.2.0.0 (Example)" }, oven.Libraries);
        }

        [Fact]
        public void StructureRowsSkipSetpointHeaderAndKeepUnitsAndFormatsToTheirTypes()
        {
            var rows = Host.Node(OvenGeneration.Folder + "/Oven_Subitems").Children.Select(node => node.Name).ToList();
            Assert.Contains("Ramp_Rate_Oven", rows);
            // No row is made for the setpoint member.
            Assert.DoesNotContain(rows, name => name.Contains("Setpoint"));

            var headers = Rows(OvenGeneration.Folder + "/Oven_text_lists/Oven_E_SPP_SPP_Oven_RowHeaderList");
            // A unit is appended in parentheses when the member has one; Ramp_Dwell has none, so
            // its header is just its name.
            Assert.Equal("Ramp_Rate(degC/min)", headers["Ramp_Rate"]);
            Assert.Equal("Ramp_Dwell", headers["Ramp_Dwell"]);
            // The trailing space is part of the expected text.
            Assert.Equal("Go Back Cycles ", headers["SegmentHeader_Go_Back_Cycles"]);

            // The text format follows the member's type: "%.2f" for Ramp_Rate and "%s" for
            // Ramp_Dwell.
            Assert.Equal("%.2f", Element("Ramp_Rate_Oven", "Output Visualisation Dimensions1").Properties["Text"]);
            Assert.Equal("%s", Element("Ramp_Dwell_Oven", "Output Visualisation Dimensions1").Properties["Text"]);
            Assert.Contains("uiGoBackTimes", (string)Element("SegmentHeader_Go_Back_Cycles_Oven", "Output Visualisation Dimensions2").Properties["TextVariableExpression"]);
            Assert.NotNull(Element("SegmentHeader_Segment_Type_Oven", "SegmentHeader_uiSegmentType1"));

            Assert.Equal(new[] { "FALSE", "TRUE" }, Rows(OvenGeneration.Folder + "/Oven_text_lists/Oven_E_SPP_SPP_Oven_Vent_TextList").Values);
        }

        [Fact]
        public void EnumerationTextListKeepsEachValuesIndexWhenOthersAreExcluded()
        {
            var mode = Rows(OvenGeneration.Folder + "/Oven_text_lists/Oven_E_SPP_SPP_Oven_Mode_TextList");

            // The value at index 1 is excluded, and the remaining values keep their numbers 0, 2
            // and 3 instead of being renumbered 0, 1, 2.
            Assert.Equal(new[] { "0", "2", "3" }, mode.Keys);
            Assert.Equal(new[] { "Off", "Hold", "Cool" }, mode.Values);
        }

        [Fact]
        public void ComboBoxRangeComesFromTheTextListsNumericIdsOrIsFullWithoutOne()
        {
            var recipe = Element("Recipe_Oven", "_Recipe1").Properties;
            // The recipe combo box uses a subrange from 0 to 5, and its maximum is also 5.
            Assert.Equal(new object[] { 0, 5, 5, true }, new[] { recipe["SubrangeStartIndex"], recipe["SubrangeEndIndex"], recipe["MaximumValue"], recipe["UseSubrange"] });

            // The mode's own text list is made after its first combo box.
            Assert.Equal(32767, Element("Mode_Oven", "_Mode1").Properties["SubrangeEndIndex"]);
            // The first combo box is made before the mode's text list exists, so it gets the full
            // range of 32767; the second one ends at 3, the highest id in the list (0, 2, 3).
            Assert.Equal(3, Element("Mode_Oven", "_Mode2").Properties["SubrangeEndIndex"]);
        }

        [Fact]
        public void SecondVisualisationWithAllRowsVisibleAndAFontAddsNoScrollBarOrImagePool()
        {
            // An installed family other than the default sans face, which an unknown name falls back to.
            var family = System.Drawing.FontFamily.GenericMonospace.Name;
            // Set by the handler below when the font dialog opens, then compared at 260.
            string sampleFamily = null;
            // "Mixer" with 2 rows and 3 columns, and the monospace family typed into the font
            // dialog.
            var fillWizard = Host.FillWizard("Mixer", "2", "3", true, family);
            // Subcommand 1 runs the same wizard answers and also reads the family that the sample
            // label shows.
            Host.RunSubcommand(Host.CreateCommand(), 1, form =>
            {
                fillWizard(form);
                if (form is FontSelectionForm)
                {
                    sampleFamily = DialogDriver.Control<Label>(form, "SampleLabel").Font.FontFamily.Name;
                }
            });

            var elements = Host.Find<IVisualObject>("Device/Application/Visualisations/Mixer/Mixer").VisualElemList.Cast<VisualElement>().ToList();
            var names = elements.Select(element => element.Name);
            Assert.Contains("Speed_Mixer", names);
            // No vertical bar is expected for this visualisation, unlike Oven's last element.
            Assert.DoesNotContain("VerticalBar", names);
            var header = elements.Single(element => element.Name == "HeaderCell1").Properties;
            Assert.Equal(family, sampleFamily);
            Assert.Equal(family, header["FontName"]);
            // The header's font colour is stored as an ARGB int and is expected to be black.
            Assert.Equal(System.Drawing.Color.Black.ToArgb(), header["FontColor"]);
            // The second run reuses the existing ArrowImagePool instead of adding another one.
            Assert.Single(Host.Node("Device/Application").Children, node => node.Name == "ArrowImagePool");
        }

        /// <summary>
        /// Maps each text list row's ID to its default text; ToDictionary throws if two rows share
        /// an ID.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> Rows(string path)
        {
            var textList = Host.Find<ITextListObject>(path);
            return Enumerable.Range(0, textList.Count).Select(textList.GetTextListRowAt).ToDictionary(row => row.ID, row => row.Default);
        }

        private static VisualElement Element(string row, string name)
        {
            // SingleOrDefault returns null when no element has that name (as 214 relies on) and
            // throws if two do.
            return Host.Find<IVisualObject>(OvenGeneration.Folder + "/Oven_Subitems/" + row).VisualElemList.Cast<VisualElement>().SingleOrDefault(element => element.Name == name);
        }
    }
}
