// Stand-in for the CODESYS host (not the real IDE): text lists with their rows, and image pools with the
// images added to them.
using System.Collections.Generic;
using System.IO;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;

namespace _3S.CoDeSys.TextList
{
    public interface ITextListRow
    {
        string ID { get; set; }

        string Default { get; set; }
    }

    public interface ITextListObject : IObject
    {
        int Count { get; }

        void AddEmptyRow();

        ITextListRow GetTextListRowAt(int index);
    }

    public sealed class TextListObject : ITextListObject
    {
        private readonly List<TextListRow> rows = new List<TextListRow>();

        public IMetaObject MetaObject { get; set; }

        public int Count => rows.Count;

        public void AddEmptyRow()
        {
            rows.Add(new TextListRow());
        }

        public ITextListRow GetTextListRowAt(int index)
        {
            return rows[index];
        }

        private sealed class TextListRow : ITextListRow
        {
            public string ID { get; set; } = string.Empty;

            public string Default { get; set; } = string.Empty;
        }
    }

    [TypeGuid("{7a60005b-e690-45b3-8aca-cd15950a3e73}")]
    public sealed class TextListObjectFactory : ObjectFactory<TextListObject>
    {
    }
}

namespace _3S.CoDeSys.ImagePool
{
    public enum AutoUpdateMode
    {
        NoUpdate
    }

    public interface IImagePoolObject3 : IObject
    {
        void AddNewItem(string id, string fileName, bool embedImage, bool linkToFile, AutoUpdateMode autoUpdate);
    }

    public sealed class ImagePoolItem
    {
        public ImagePoolItem(string id, byte[] image)
        {
            Id = id;
            Image = image;
        }

        public string Id { get; }

        public byte[] Image { get; }
    }

    public sealed class ImagePoolObject : IImagePoolObject3
    {
        public IMetaObject MetaObject { get; set; }

        public IList<ImagePoolItem> Items { get; } = new List<ImagePoolItem>();

        /// <summary>
        /// Embeds the image: the file is read now, so it may be deleted afterwards.
        /// </summary>
        public void AddNewItem(string id, string fileName, bool embedImage, bool linkToFile, AutoUpdateMode autoUpdate)
        {
            Items.Add(new ImagePoolItem(id, File.ReadAllBytes(fileName)));
        }
    }

    [TypeGuid("{394fa7d9-6f2f-4cd0-8fc5-6c3f0bbf1344}")]
    public sealed class ImagePoolObjectFactory : ObjectFactory<ImagePoolObject>
    {
    }
}
