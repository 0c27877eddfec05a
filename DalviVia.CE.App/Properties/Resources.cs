/*
 * Gives typed access to images embedded in the program's assembly. Each static property asks one
 * shared ResourceManager for a fixed resource name and casts the result to a Bitmap. The manager
 * is built on the first read of any property and then kept in a static field for every later read.
 */
using System.Drawing;
using System.Resources;

namespace DalviVia.CE.App.Properties
{
    /// <summary>
    /// The images of the program's windows (Resources.resx).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Null until the ResourceManager getter first runs; after that it holds the one manager
        /// that every image property goes through.
        /// </summary>
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager
        {
            // The ?? creates the manager only while the field is still null and stores it in the
            // same expression, so later reads return the stored instance. The base name must match
            // the embedded resource's name in this class's assembly, or the lookups fail when they
            // run.
            get { return _resourceManager ?? (_resourceManager = new ResourceManager("DalviVia.CE.App.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static Bitmap apply_32
        {
            // GetObject gives null for a name that is not in the resources, and casting null to
            // Bitmap gives null rather than throwing. An entry of another type would make the cast
            // throw InvalidCastException.
            get { return (Bitmap)ResourceManager.GetObject("apply_32"); }
        }

        internal static Bitmap close_32
        {
            get { return (Bitmap)ResourceManager.GetObject("close_32"); }
        }

        internal static Bitmap clear_32
        {
            get { return (Bitmap)ResourceManager.GetObject("clear_32"); }
        }

        internal static Bitmap home
        {
            get { return (Bitmap)ResourceManager.GetObject("home"); }
        }

        internal static Bitmap prev
        {
            get { return (Bitmap)ResourceManager.GetObject("prev"); }
        }

        /// <summary>
        /// In every getter the property name and the key it looks up are the same text. Renaming
        /// one without the other makes that getter return null.
        /// </summary>
        internal static Bitmap prev_disable
        {
            get { return (Bitmap)ResourceManager.GetObject("prev_disable"); }
        }

        internal static Bitmap next
        {
            get { return (Bitmap)ResourceManager.GetObject("next"); }
        }

        internal static Bitmap next_disable
        {
            get { return (Bitmap)ResourceManager.GetObject("next_disable"); }
        }

        internal static Bitmap user
        {
            get { return (Bitmap)ResourceManager.GetObject("user"); }
        }

        internal static Bitmap user_disable
        {
            get { return (Bitmap)ResourceManager.GetObject("user_disable"); }
        }

        internal static Bitmap user_new
        {
            get { return (Bitmap)ResourceManager.GetObject("user_new"); }
        }

        internal static Bitmap user_new_disable
        {
            get { return (Bitmap)ResourceManager.GetObject("user_new_disable"); }
        }

        internal static Bitmap user_delete
        {
            get { return (Bitmap)ResourceManager.GetObject("user_delete"); }
        }

        internal static Bitmap user_delete_disable
        {
            get { return (Bitmap)ResourceManager.GetObject("user_delete_disable"); }
        }

        internal static Bitmap NewFolderHS
        {
            get { return (Bitmap)ResourceManager.GetObject("NewFolderHS"); }
        }

        internal static Bitmap NewFolderHS_disable
        {
            get { return (Bitmap)ResourceManager.GetObject("NewFolderHS_disable"); }
        }

        internal static Bitmap DeleteFolderHS
        {
            get { return (Bitmap)ResourceManager.GetObject("DeleteFolderHS"); }
        }

        internal static Bitmap DeleteFolderHS_disable
        {
            get { return (Bitmap)ResourceManager.GetObject("DeleteFolderHS_disable"); }
        }

        internal static Bitmap Properties
        {
            get { return (Bitmap)ResourceManager.GetObject("Properties"); }
        }

        internal static Bitmap Properties_disable
        {
            get { return (Bitmap)ResourceManager.GetObject("Properties_disable"); }
        }

        internal static Bitmap Webcontrol_ImportCatalogPart
        {
            get { return (Bitmap)ResourceManager.GetObject("Webcontrol_ImportCatalogPart"); }
        }
    }
}
