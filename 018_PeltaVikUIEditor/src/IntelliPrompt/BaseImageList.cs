using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.UI.Editor.IntelliPrompt
{
    /// <summary>
    /// Class used to store base image list.
    /// </summary>
    public class BaseImageList
    {
        #region Class Fields

        /// <summary>
        /// The indexes are static but set by each constructor, so they reflect the most recently
        /// built instance.
        /// </summary>
        private static int combineEnvironmentVariable;
        private static int combineSystemVariable;
        private static int keywordOptional;
        private static int keywordRequired;
        private readonly ImageList imageList;

        #endregion

        #region Class Properties

        /// <summary>
        /// Gets the combine environment variable image index.
        /// </summary>
        public static int CombineEnvironmentVariable
        {
            get { return combineEnvironmentVariable; }
        }

        /// <summary>
        /// Gets the combine system variable image index.
        /// </summary>
        public static int CombineSystemVariable
        {
            get { return combineSystemVariable; }
        }

        /// <summary>
        /// Gets the underlying image list.
        /// </summary>
        public ImageList ImageList
        {
            get { return imageList; }
        }

        /// <summary>
        /// Gets the keyword optional image index.
        /// </summary>
        public static int KeywordOptional
        {
            get { return keywordOptional; }
        }

        /// <summary>
        /// Gets the keyword required image index.
        /// </summary>
        public static int KeywordRequired
        {
            get { return keywordRequired; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public BaseImageList()
        {
            // 32-bit depth keeps icon transparency, and 16 by 16 is the size every added image is
            // scaled to.
            imageList = new ImageList
                            {
                                ColorDepth = ColorDepth.Depth32Bit,
                                ImageSize = new Size(16, 16)
                            };

            // Setup the image list
            keywordOptional = imageList.Images.Count;
            imageList.Images.Add(ResourceLoader.GetImage("databaseKeywordOptional.png"));

            keywordRequired = imageList.Images.Count;
            imageList.Images.Add(ResourceLoader.GetImage("databaseKeywordRequired.png"));

            combineEnvironmentVariable = imageList.Images.Count;
            imageList.Images.Add(ResourceLoader.GetImage("containerEnvironmentVariable.png"));

            combineSystemVariable = imageList.Images.Count;
            imageList.Images.Add(ResourceLoader.GetImage("containerSystemVariable.png"));
        }

        #endregion
    }
}
