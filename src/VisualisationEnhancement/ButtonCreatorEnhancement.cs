using _3S.CoDeSys.VisualElem;

namespace VisualisationEnhancement
{
    /// <summary>
    /// Creates buttons showing an image from an image pool.
    /// </summary>
    public class ButtonCreatorEnhancement : ElementCreatorEnhancement
    {
        /// <summary>
        /// Gets or sets the image as "pool.item".
        /// </summary>
        public string BitmapID { get => this.Get<string>(); set => this.Set(value); }

        public ImageVerticalOrientation VerticalImageAlignment { get => this.Get<ImageVerticalOrientation>(); set => this.Set(value); }

        public ImageHorizontalOrientation HorizontalImageAlignment { get => this.Get<ImageHorizontalOrientation>(); set => this.Set(value); }
    }
}
