namespace ECMCommander.UI.Properties
{
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("ECMCommander.UI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static global::System.Drawing.Bitmap EloAutoArchive
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("EloAutoArchive", Culture);
            }
        }
    }
}
