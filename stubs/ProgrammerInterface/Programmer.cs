// Stand-in for the setpoint programmer objects that another plug-in of the CODESYS host puts into a real
// project and the host hands in: their interfaces, and plain classes implementing them.
using System.Collections.ObjectModel;
using _3S.CoDeSys.Core.Objects;

namespace ProgrammerInterface
{
    public interface IProgrammerDefinition
    {
        string ProgrammerName { get; }

        Collection<ISegmentItemType> SegmentItemTypeDefinitions { get; }
    }

    /// <summary>
    /// A kind of value each segment holds: one item, or a structure of several.
    /// </summary>
    public interface ISegmentItemType
    {
        string Name { get; }

        string TypeName { get; }

        Collection<IItemDefinition> Items { get; }
    }

    public interface ISegmentItemType2 : ISegmentItemType
    {
        Collection<string> ExcludedEnumerations { get; }

        string TextList { get; }

        string Units { get; }

        string FormatString { get; }
    }

    public interface IItemDefinition
    {
        string Name { get; }

        string FriendlyName { get; }

        string ItemDataType { get; }

        Collection<string> EnumList { get; }
    }

    public sealed class ProgrammerDefinition : IProgrammerDefinition, IObject
    {
        public ProgrammerDefinition(string programmerName)
        {
            ProgrammerName = programmerName;
        }

        public IMetaObject MetaObject { get; set; }

        public string ProgrammerName { get; }

        public Collection<ISegmentItemType> SegmentItemTypeDefinitions { get; } = new Collection<ISegmentItemType>();
    }

    public sealed class SegmentItemType : ISegmentItemType2
    {
        public SegmentItemType(string name, string typeName)
        {
            Name = name;
            TypeName = typeName;
        }

        public string Name { get; }

        public string TypeName { get; }

        public Collection<IItemDefinition> Items { get; } = new Collection<IItemDefinition>();

        public Collection<string> ExcludedEnumerations { get; } = new Collection<string>();

        public string TextList { get; set; } = string.Empty;

        public string Units { get; set; } = string.Empty;

        public string FormatString { get; set; } = string.Empty;
    }

    public sealed class ItemDefinition : IItemDefinition
    {
        public ItemDefinition(string name, string friendlyName, string itemDataType, params string[] enumList)
        {
            Name = name;
            FriendlyName = friendlyName;
            ItemDataType = itemDataType;
            EnumList = new Collection<string>(enumList);
        }

        public string Name { get; }

        public string FriendlyName { get; }

        public string ItemDataType { get; }

        public Collection<string> EnumList { get; }
    }
}
