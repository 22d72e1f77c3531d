using System;
using System.Collections.Generic;
using System.Linq;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.LibManObject;
using _3S.CoDeSys.TextList;
using ProgrammerInterface;

namespace HostExample
{
    /// <summary>
    /// Builds the small project that the host would have open: a device with an application, a
    /// folder for visualisations, setpoint programmers, a text list and the libraries they need.
    /// </summary>
    public static class DemoProject
    {
        /// <summary>
        /// The programmer that is also declared in the setpoint programmer library, so its name is
        /// qualified with the library namespace.
        /// </summary>
        public const string LibraryProgrammerName = "SPP_Oven";

        /// <summary>
        /// A programmer that only the project knows.
        /// </summary>
        public const string LocalProgrammerName = "LocalRamp";

        /// <summary>
        /// A programmer without segment item types, which the command does not offer.
        /// </summary>
        public const string EmptyProgrammerName = "EmptyProgrammer";

        /// <summary>
        /// The name of the folder made for visualisations under the application.
        /// </summary>
        public const string VisualisationFolderName = "Visualisations";

        /// <summary>
        /// The namespace of the setpoint programmer library.
        /// </summary>
        public const string LibraryNamespace = "E_SPP";

        /// <summary>
        /// The company every example library is installed under.
        /// </summary>
        public const string LibraryCompany = "Example";

        private const string ProgrammerLibraryName = "EPLC Setpoint Programmer";
        private const string TextListLibraryName = "EPLC Text List";

        /// <summary>
        /// Gets the device of the project built last.
        /// </summary>
        public static Guid DeviceGuid { get; private set; }

        /// <summary>
        /// Gets the application of the project built last; it is the active application.
        /// </summary>
        public static Guid ApplicationGuid { get; private set; }

        /// <summary>
        /// Gets the "Visualisations" folder of the project built last.
        /// </summary>
        public static Guid FolderGuid { get; private set; }

        /// <summary>
        /// Gets the display name of the setpoint programmer library the application references.
        /// </summary>
        public static string ReferencedProgrammerLibrary
        {
            get
            {
                return SystemInstances.Engine.LibraryRepository.Libraries
                    .First(library => library.Name == ProgrammerLibraryName && library.Context != null).DisplayName;
            }
        }

        /// <summary>
        /// Opens a fresh project as the primary one and fills it; the libraries are installed on
        /// the first call only. The project has finished loading when this returns.
        /// </summary>
        /// <returns>The project opened.</returns>
        public static Project Build()
        {
            var engine = SystemInstances.Engine;
            InstallLibraries(engine.LibraryRepository);

            var project = engine.Projects.OpenProject("Demo");
            var objects = engine.ObjectManager;
            DeviceGuid = Guid.NewGuid();
            ApplicationGuid = Guid.NewGuid();
            FolderGuid = Guid.NewGuid();
            objects.AddObject(project.Handle, Guid.Empty, DeviceGuid, new PlcDevice(), "Device", -1);
            objects.AddObject(project.Handle, DeviceGuid, ApplicationGuid, new PlcApplication(), "Application", -1);
            objects.AddObject(project.Handle, ApplicationGuid, FolderGuid, new FolderObject(), VisualisationFolderName, -1);
            project.ActiveApplication = ApplicationGuid;

            foreach (var programmer in new[] { CreateOvenProgrammer(), CreateLocalProgrammer(), new ProgrammerDefinition(EmptyProgrammerName) })
            {
                objects.AddObject(project.Handle, ApplicationGuid, Guid.NewGuid(), programmer, programmer.ProgrammerName, -1);
            }

            objects.AddObject(project.Handle, ApplicationGuid, Guid.NewGuid(), CreateRecipeTextList(), "RecipeNames", -1);
            engine.LibraryLoader.LoadLibrary(ReferencedProgrammerLibrary, project.Handle, ApplicationGuid, false);
            project.IsLoading = false;
            return project;
        }

        private static ProgrammerDefinition CreateOvenProgrammer()
        {
            var programmer = new ProgrammerDefinition(LibraryProgrammerName);
            var types = programmer.SegmentItemTypeDefinitions;
            types.Add(SingleItem("Temperature", "REAL", "rTemperature", "Temperature", units: "degC", format: "%.1f"));
            var mode = SingleItem("Mode", "UINT", "eMode", "Mode", enumList: new[] { "Off", "Heat", "Hold", "Cool" });
            mode.ExcludedEnumerations.Add("Heat");
            types.Add(mode);
            types.Add(SingleItem("Recipe", "UINT", "uiRecipe", "Recipe", textList: "RecipeNames"));
            types.Add(SingleItem("Vent", "BOOL", "xVent", "Vent"));
            types.Add(SingleItem("Duration", "TIME", "tDuration", "Duration"));
            types.Add(SingleItem("Delay", "LTIME", "ltDelay", "Delay"));
            types.Add(SingleItem("Comment", "WSTRING", "wsComment", "Comment"));

            var ramp = new SegmentItemType("Ramp", "RAMP") { Units = "degC/min", FormatString = "%.2f" };
            ramp.Items.Add(new ItemDefinition("rTarget", "Target", "REAL"));
            ramp.Items.Add(new ItemDefinition("rRate", "Rate", "REAL"));
            ramp.Items.Add(new ItemDefinition("rHoldback", "Holdback", "REAL"));
            ramp.Items.Add(new ItemDefinition("tDwell", "Dwell", "TIME"));
            ramp.Items.Add(new ItemDefinition("SetpointHeader", "Setpoint Header", "SETPOINTHEADER"));
            types.Add(ramp);

            var header = new SegmentItemType("SegmentHeader", "SEGMENTHEADER");
            header.Items.Add(new ItemDefinition("eSegmentType", "Segment Type", "UINT", "Ramp", "Dwell", "Step", "GoBack", "End"));
            header.Items.Add(new ItemDefinition("uiGoBackCycles", "Go Back Cycles", "UINT"));
            header.Items.Add(new ItemDefinition("uiGoBackToSegment", "Go Back To", "UINT"));
            header.Items.Add(new ItemDefinition("SetpointHeader", "Setpoint Header", "SETPOINTHEADER"));
            types.Add(header);
            return programmer;
        }

        private static ProgrammerDefinition CreateLocalProgrammer()
        {
            var programmer = new ProgrammerDefinition(LocalProgrammerName);
            programmer.SegmentItemTypeDefinitions.Add(SingleItem("Speed", "REAL", "rSpeed", "Speed", units: "rpm"));
            programmer.SegmentItemTypeDefinitions.Add(SingleItem("Pump", "BOOL", "xPump", "Pump"));
            return programmer;
        }

        /// <summary>
        /// A segment item type holding one item of the given data type.
        /// </summary>
        private static SegmentItemType SingleItem(string name, string dataType, string itemName, string friendlyName, string units = "", string format = "", string textList = "", string[] enumList = null)
        {
            var type = new SegmentItemType(name, dataType) { Units = units, FormatString = format, TextList = textList };
            type.Items.Add(new ItemDefinition(itemName, friendlyName, dataType, enumList ?? new string[0]));
            return type;
        }

        private static TextListObject CreateRecipeTextList()
        {
            var textList = new TextListObject();
            foreach (var row in new[] { Tuple.Create("0", "Bread"), Tuple.Create("1", "Pastry"), Tuple.Create("5", "Pizza") })
            {
                textList.AddEmptyRow();
                var added = textList.GetTextListRowAt(textList.Count - 1);
                added.ID = row.Item1;
                added.Default = row.Item2;
            }

            return textList;
        }

        /// <summary>
        /// The signatures the generator looks up in the setpoint programmer library.
        /// </summary>
        private static IPreCompileContext CreateProgrammerLibraryContext()
        {
            // The structure's data type is declared as ST_RAMP; its friendly name in English is the
            // segment item type name RAMP, which is how the generator finds it.
            var rampAttributes = new Dictionary<string, string>
            {
                { "E_SPP.name.en", "RAMP" },
                { "E_SPP.MinMaxStruct", "RampMinMax" },
                { "E_SPP.AccessStruct", "RampAccess" }
            };
            return new PreCompileContext(
                LibraryNamespace,
                new Signature(LibraryProgrammerName),
                new Signature("ST_RAMP", rampAttributes, new[] { "ISegmentItem" }, "rTarget", "rRate", "rHoldback", "tDwell", "SetpointHeader"),
                new Signature("ST_RAMP_MINMAX", new Dictionary<string, string> { { "E_SPP.name.default", "RampMinMax" } }, null, "stTarget", "stRate", "stHoldbackValue", "stDwell"),
                new Signature("RampAccess", null, null, "xTarget", "xRate", "xHoldbackValue", "xDwell"),
                new Signature("SEGMENTDATA_ACCESS", null, null, "xSegmentType", "xGoBackTimes", "xGoBackToSegment"));
        }

        private static void InstallLibraries(LibraryRepository repository)
        {
            var libraries = new[]
            {
                new InstalledLibrary(ProgrammerLibraryName, new Version(2, 0, 0, 0), LibraryCompany, null),
                new InstalledLibrary(ProgrammerLibraryName, new Version(2, 1, 0, 0), LibraryCompany, CreateProgrammerLibraryContext()),
                new InstalledLibrary(TextListLibraryName, new Version(1, 0, 0, 0), LibraryCompany, null),
                new InstalledLibrary(TextListLibraryName, new Version(1, 2, 0, 0), LibraryCompany, null)
            };
            foreach (var library in libraries.Where(library => repository.Libraries.All(installed => installed.DisplayName != library.DisplayName)))
            {
                repository.Install(library);
            }
        }
    }
}
