namespace RevitApiDLL.Properties {
    using System.Drawing;
    using System.Resources;

    /// <summary>
    ///   Strongly-typed access to the button images of Resources.resx that the form designers use.
    /// </summary>
    internal class Resources {

        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("RevitApiDLL.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap arrow => (Bitmap)ResourceManager.GetObject("arrow");

        internal static Bitmap folder => (Bitmap)ResourceManager.GetObject("folder");

        internal static Bitmap layers1 => (Bitmap)ResourceManager.GetObject("layers1");

        internal static Bitmap section => (Bitmap)ResourceManager.GetObject("section");
    }
}
