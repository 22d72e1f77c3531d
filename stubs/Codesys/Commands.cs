// Stand-in for the CODESYS host (not the real IDE): the command interfaces a plug-in implements so the
// host can place it in a menu.
using System;
using System.Drawing;

namespace _3S.CoDeSys.Core.Commands
{
    /// <summary>
    /// A menu that the host builds from the commands naming its TypeGuid as their Category.
    /// </summary>
    public interface ICommandCategory
    {
        string Text { get; }

        string Description { get; }
    }

    /// <summary>
    /// A command with subcommands: the host lists the subcommands in the menu, asks CreateBatchArguments
    /// for the one chosen and hands the result to ExecuteBatch.
    /// </summary>
    public interface IListCommand3
    {
        Guid Category { get; }

        string Name { get; }

        string Description { get; }

        string ToolTipText { get; }

        Icon SmallIcon { get; }

        Icon LargeIcon { get; }

        bool Enabled { get; }

        string[] BatchCommand { get; }

        string[] Subcommands { get; }

        Icon[] SubcommandIcons { get; }

        void AddedToUI();

        void RemovedFromUI();

        bool IsVisible(bool contextMenu);

        void ExecuteBatch(string[] arguments);

        string[] CreateBatchArguments(int index);

        string[] CreateBatchArguments(int index, bool invokedByContextMenu);
    }
}
