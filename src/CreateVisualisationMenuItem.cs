/*
 * Exposes visualisation creation as a CoDeSys list command whose subcommands are the programmer
 * names from CreateVisuAssistant.GetListOfProgrammers. The command is visible only outside context
 * menus, once the project has loaded and at least one programmer qualifies. Enabled also requires
 * a primary project. A chosen subcommand index becomes a single invariant-culture batch argument.
 * ExecuteBatch reads the programmer list again and uses that index to pick the name, so the list
 * must come out in the same order on both reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using CodesysHook;
using VisualisationGenerator.Properties;

namespace VisualisationGenerator
{
    /// <summary>
    /// Implements the command for creating a visualisation for a slot channel or segment item.
    /// </summary>
    [TypeGuid("{3F0F8E22-D6F9-4B18-9456-03C9F7E5ED21}")]
    public class CreateVisualisationMenuItem : IListCommand3
    {
        #region Properties

        /// <inheritdoc />
        public Guid Category
        {
            // Places this command under the category declared by VisualisationMenuCategory.
            get { return VisualisationMenuCategory.CategoryGuid; }
        }

        /// <inheritdoc />
        public string Name
        {
            get { return Resources.MenuItemName; }
        }

        /// <inheritdoc />
        public string Description
        {
            get { return ToolTipText; }
        }

        /// <inheritdoc />
        public string ToolTipText
        {
            get { return Resources.MenuItemToolTip; }
        }

        /// <inheritdoc />
        public Icon SmallIcon
        {
            get { return Resources.VisualIconSmall; }
        }

        /// <inheritdoc />
        public Icon LargeIcon
        {
            get { return Resources.VisualIconLarge; }
        }

        /// <inheritdoc />
        public bool Enabled
        {
            get
            {
                var hook = new CodesysHookImplementation();
                var loadingFinished = hook.HasProjectFinishedLoading();
                return loadingFinished && _3S.CoDeSys.Core.SystemInstances.Engine.Projects.PrimaryProject != null;
            }
        }

        /// <inheritdoc />
        public string[] BatchCommand
        {
            get { return new[] { "Create Visualisation" }; }
        }

        /// <inheritdoc />
        public string[] Subcommands
        {
            get
            {
                // The list is fetched on each read, so the menu shows the programmers present at
                // that moment.
                return CreateVisuAssistant.GetListOfProgrammers().ToArray();
            }
        }

        /// <inheritdoc />
        public Icon[] SubcommandIcons
        {
            get
            {
                // One identical icon is supplied per subcommand; the count comes from the same
                // query as Subcommands so the two arrays line up.
                int numberOfIcons = CreateVisuAssistant.GetListOfProgrammers().ToArray().Length;
                var icons = new List<Icon>();
                for (int index = 0; index < numberOfIcons; index++)
                {
                    icons.Add(Resources.ProgrammerSmall);
                }

                return icons.ToArray();
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public void AddedToUI()
        {
        }

        /// <inheritdoc />
        public void RemovedFromUI()
        {
        }

        /// <inheritdoc />
        public bool IsVisible(bool contextMenu)
        {
            var numberOfProgrammers = CreateVisuAssistant.GetListOfProgrammers().ToArray().Length;
            var projectLoaded = CreateVisuAssistant.ProjectIsFullyLoaded();
            // The command is hidden in context menus, before the project finishes loading, and
            // when no programmer has segment item types.
            return !contextMenu && projectLoaded && numberOfProgrammers > 0;
        }

        /// <inheritdoc />
        public void ExecuteBatch(string[] arguments)
        {
            // Exactly one argument, the subcommand index, is expected; anything else is ignored
            // without notice.
            if (1 != arguments.Length)
            {
                return;
            }

            var programmers = CreateVisuAssistant.GetListOfProgrammers().ToList();

            int index;
            if (!int.TryParse(arguments[0], out index))
            {
                return;
            }

            // An index past the end of the freshly read list is ignored.
            if (index >= programmers.Count)
            {
                return;
            }

            var programmer = programmers[index];
            CreateVisuAssistant.CreateVisualisation(programmer);
        }

        /// <inheritdoc />
        public string[] CreateBatchArguments(int index)
        {
            // The index is formatted with the invariant culture so that ExecuteBatch can parse it
            // back.
            return new[] { index.ToString(CultureInfo.InvariantCulture) };
        }

        /// <inheritdoc />
        public string[] CreateBatchArguments(int index, bool invokedByContextMenu)
        {
            if (!invokedByContextMenu)
            {
                return CreateBatchArguments(index);
            }

            // Invocation from a context menu yields no arguments, which ExecuteBatch then rejects.
            return new string[0];
        }

        #endregion
    }
}
