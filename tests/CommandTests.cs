/*
 * Drives the visualisation command and its dialogs against a demo project. The tests cover the
 * menu entry and its subcommands, batch runs with bad arguments, the wizard's cancel and
 * validation paths, two failing builds, library referencing and the folder picker. xUnit
 * constructs CommandTests anew for each test, so the project field gives every test a freshly
 * built demo project. Forms that come up are answered by a callback handed to a DialogDriver
 * inside a using block; the callback fills boxes, clicks buttons or closes the form. Several tests
 * take Host.ObjectCount() beforehand and compare it afterwards to show that nothing was added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using CodesysHook;
using HostExample;
using ProgrammerInterface;
using VisualisationGenerator.Properties;
using Xunit;

namespace VisualisationGenerator.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Built once per test; tests read its Handle or set IsLoading on it.
        /// </summary>
        private readonly Project project = DemoProject.Build();

        [Fact]
        public void MenuOffersOneSubcommandWithIconForEachProgrammerOnceLoaded()
        {
            var command = Host.CreateCommand();
            // The category of the command is instantiated through the component manager and cast,
            // so its Text can be checked as the menu heading.
            var category = (ICommandCategory)_3S.CoDeSys.Core.Components.ComponentManager.Singleton.CreateInstance(command.Category);

            Assert.Equal("Visualisations", category.Text);
            Assert.Equal("Create Visualisation", command.Name);
            // Visibility depends on the flag passed in: the command must show for false and hide
            // for true.
            Assert.True(command.IsVisible(false));
            Assert.False(command.IsVisible(true));
            Assert.True(command.Enabled);
            // There is one subcommand per demo programmer, with the library one ahead of the local
            // one, and each of the two icons must be 16 pixels wide.
            Assert.Equal(new[] { DemoProject.LibraryProgrammerName, DemoProject.LocalProgrammerName }, command.Subcommands);
            Assert.Equal(new[] { 16, 16 }, command.SubcommandIcons.Select(icon => icon.Width));

            // This is set only after the checks above, because while the project is loading the
            // command must be both disabled and hidden.
            project.IsLoading = true;
            Assert.False(command.Enabled);
            Assert.False(command.IsVisible(false));
        }

        [Fact]
        public void ExecuteBatchIgnoresMissingNonNumericAndOutOfRangeArguments()
        {
            var command = Host.CreateCommand();
            var objectCount = Host.ObjectCount();
            var shown = new List<Form>();
            // Every form that appears is recorded and closed at once, so none of the three bad
            // calls can block the test; the list must stay empty.
            using (new DialogDriver(form =>
            {
                shown.Add(form);
                form.Close();
            }))
            {
                // Index 2 counts as out of range here because the demo has only two subcommands,
                // indices 0 and 1.
                command.ExecuteBatch(command.CreateBatchArguments(0, true));
                command.ExecuteBatch(new[] { "first" });
                command.ExecuteBatch(command.CreateBatchArguments(2));
            }

            Assert.Empty(shown);
            Assert.Equal(objectCount, Host.ObjectCount());
        }

        [Fact]
        public void WizardCancelLeavesTheProjectUntouched()
        {
            var objectCount = Host.ObjectCount();

            // Subcommand 0 opens the wizard for the first programmer; cancelling it must leave the
            // object count unchanged.
            Host.RunSubcommand(Host.CreateCommand(), 0, form => DialogDriver.Control<Button>(form, "CancelFormButton").PerformClick());

            Assert.Equal(objectCount, Host.ObjectCount());
        }

        [Fact]
        public void WithoutAFolderTheHostAlertsTheUserAndNothingIsMade()
        {
            // A namesake folder stands before the programmer.
            var kiln = new ProgrammerDefinition("Kiln") { SegmentItemTypeDefinitions = { new SegmentItemType("Heat", "REAL") { Items = { new ItemDefinition("rHeat", "Heat", "REAL") } } } };
            // Both objects get fresh GUIDs and index -1, so they are appended to the application's
            // children with the folder first.
            Host.Node("Device/Application").AddObject(Guid.NewGuid(), new _3S.CoDeSys.Core.Objects.FolderObject(), "Kiln", -1);
            Host.Node("Device/Application").AddObject(Guid.NewGuid(), kiln, "Kiln", -1);
            var objectCount = Host.ObjectCount();

            // The new Kiln programmer is the third subcommand, index 2, after the two demo
            // programmers.
            Host.RunSubcommand(Host.CreateCommand(), 2, Host.FillWizard("Oven", "1", "3", false));

            // The failure is reported as the last message of the host's message service rather
            // than as an exception, and the building dialog must still have opened and closed.
            Assert.Equal(Resources.UnableToCreateVisuFolderMessage, SystemInstances.Engine.MessageService.Messages.Last());
            Assert.True(Host.BuildingDialogCameAndWent());
            Assert.Equal(objectCount, Host.ObjectCount());
        }

        [Fact]
        public void ABuildThatFailsStillClosesTheBuildingDialog()
        {
            // Two rows of one name cannot both go into the row-header text list.
            var kiln = new ProgrammerDefinition("Kiln");
            for (var i = 0; i < 2; i++)
            {
                // Each pass adds an equal Heat/REAL item type, so two passes give the build its
                // duplicate.
                kiln.SegmentItemTypeDefinitions.Add(new SegmentItemType("Heat", "REAL") { Items = { new ItemDefinition("rHeat", "Heat", "REAL") } });
            }

            Host.Node("Device/Application").AddObject(Guid.NewGuid(), kiln, "Kiln", -1);

            // The ArgumentException must reach the test, and the building dialog must still have
            // closed on the way out.
            Assert.Throws<ArgumentException>(() => Host.RunSubcommand(Host.CreateCommand(), 2, Host.FillWizard("Oven", "1", "3", true)));
            Assert.True(Host.BuildingDialogCameAndWent());
        }

        [Fact]
        public void LibrariesAlreadyReferencedInAnyVersionAreNotLoadedAgain()
        {
            var loader = SystemInstances.Engine.LibraryLoader;
            // The text-list library is referenced first, at a fixed version, so the build for
            // subcommand 1 must find it already present and must not add it a second time.
            loader.LoadLibrary("EPLC Text List, 1.0.0.0 (Example)", project.Handle, DemoProject.ApplicationGuid, false);

            Host.RunSubcommand(Host.CreateCommand(), 1, Host.FillWizard("Mixer", "2", "3", true));

            // Assert.Equal compares in order: the demo's programmer library, the text list
            // referenced above, then VisuDialogs and Standard at version *.
            var expected = new[] { DemoProject.ReferencedProgrammerLibrary, "EPLC Text List, 1.0.0.0 (Example)", "VisuDialogs, * (System)", "Standard, * (System)" };
            Assert.Equal(expected, loader.GetReferencedLibraries(project.Handle, DemoProject.ApplicationGuid, null, null));
        }

        /// <summary>
        /// Each row breaks one rule and names the resource key of the message it must raise. The
        /// other fields keep valid values, for example 5 rows, 8 columns and height 30, so only
        /// that rule fires: 15 rows, 101 columns or a height of 19 is rejected where 5, 8 and 30
        /// pass.
        /// </summary>
        [Theory]
        [InlineData("", "5", "8", "30", "VisualisationNoNameMessage")]
        [InlineData("1Oven", "5", "8", "30", "InvalidCharactersInNameMessage")]
        [InlineData("Ov", "5", "8", "30", "NotValidNameMessage")]
        [InlineData("Oven#", "5", "8", "30", "NotValidNameMessage")]
        [InlineData("Oven", "15", "8", "30", "SetNumberRowsToolTip")]
        [InlineData("Oven", "5", "101", "30", "SetNumberColumnsToolTip")]
        [InlineData("Oven", "5", "8", "19", "SetRowHeightToolTip")]
        public void WizardRejectsAWrongEntryWithItsMessageAndStaysOpen(string name, string rows, string columns, string rowHeight, string expectedMessage)
        {
            // Takes the first object among the hook's programmer handles that is a programmer
            // definition.
            var programmer = new CodesysHookImplementation().GetAllProgrammers().Select(meta => meta.Object).OfType<IProgrammerDefinition>().First();
            string message = null, caption = null;
            var stayedOpen = false;
            using (var wizard = new NameVisualisationForm(programmer))
            {
                using (new DialogDriver(form =>
                {
                    // Any form other than the wizard is the message box; its text and caption are
                    // kept for the asserts and it is closed.
                    if (form != wizard)
                    {
                        message = DialogDriver.MessageBoxText(form);
                        caption = form.Text;
                        form.Close();
                        return;
                    }

                    DialogDriver.Control<TextBox>(form, "VisualisationNameTextBox").Text = name;
                    DialogDriver.Control<TextBox>(form, "NumberOfRowsTextBox").Text = rows;
                    DialogDriver.Control<TextBox>(form, "NumberOfColumnsTextBox").Text = columns;
                    DialogDriver.Control<TextBox>(form, "RowHeightTextBox").Text = rowHeight;
                    DialogDriver.Control<Button>(form, "OkayButton").PerformClick();
                    // Read straight after OK: a rejected entry must leave the wizard open. Cancel
                    // then closes it, which is why ShowDialog returns Cancel.
                    stayedOpen = form.Visible;
                    DialogDriver.Control<Button>(form, "CancelFormButton").PerformClick();
                }))
                {
                    Assert.Equal(DialogResult.Cancel, wizard.ShowDialog());
                }

                Assert.Equal(Resources.ResourceManager.GetString(expectedMessage), message);
                Assert.Equal(Resources.InvalidVisualisationCaption, caption);
                Assert.True(stayedOpen);
                // A rejected entry leaves the wizard with no dimensions.
                Assert.Null(wizard.Dimensions);
            }
        }

        [Fact]
        public void FolderDialogShowsLocalFoldersThenAllWithUnselectableDevices()
        {
            var programmerGuid = new CodesysHookImplementation().GetAllProgrammers().First(meta => meta.Name == DemoProject.LibraryProgrammerName).ObjectGuid;
            using (var folderForm = new SelectFolderForm(Guid.Empty, programmerGuid, false))
            {
                string[] localView = null, allView = null;
                bool deviceSelectable = true, okayAfterRebuild = true;
                using (new DialogDriver(form =>
                {
                    var tree = DialogDriver.Control<TreeView>(form, "FolderTreeView");
                    var okay = DialogDriver.Control<Button>(form, "OkayButton");
                    // All the steps run inside the callback while the dialog is up, and the tree
                    // is read before and after switching to all folders.
                    localView = Host.AllNodes(tree.Nodes).Select(node => node.Text).ToArray();
                    DialogDriver.Control<Button>(form, "ShowAllFoldersButton").PerformClick();
                    allView = Host.AllNodes(tree.Nodes).Select(node => node.Text).ToArray();
                    // The first node of the full view is the device, and selecting it must leave
                    // OK disabled.
                    tree.SelectedNode = tree.Nodes[0];
                    deviceSelectable = okay.Enabled;
                    tree.SelectedNode = Host.AllNodes(tree.Nodes).Single(node => node.Text == DemoProject.VisualisationFolderName);
                    // The second press rebuilds the tree, after which OK must be off, so the
                    // folder is selected again before OK is clicked.
                    DialogDriver.Control<Button>(form, "ShowAllFoldersButton").PerformClick();
                    okayAfterRebuild = okay.Enabled;
                    tree.SelectedNode = Host.AllNodes(tree.Nodes).Single(node => node.Text == DemoProject.VisualisationFolderName);
                    okay.PerformClick();
                }))
                {
                    Assert.Equal(DialogResult.OK, folderForm.ShowDialog());
                }

                Assert.Equal(new[] { "Application", DemoProject.VisualisationFolderName }, localView);
                // Only the full view has the device, shown with the DeviceNotification text
                // appended to its name.
                Assert.Equal(new[] { "Device" + Resources.DeviceNotification, "Application", DemoProject.VisualisationFolderName }, allView);
                Assert.False(deviceSelectable);
                Assert.False(okayAfterRebuild);
                // The chosen folder's GUID and name are read back from the form after it closes
                // with OK.
                Assert.Equal(DemoProject.FolderGuid, folderForm.SelectedGuid);
                Assert.Equal(DemoProject.VisualisationFolderName, folderForm.SelectedFolderName);
            }
        }
    }
}
