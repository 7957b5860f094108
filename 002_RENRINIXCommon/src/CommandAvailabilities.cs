/*
 * Availability checks with the same signature as AvailabilityDelegate, built on a shared resource
 * manager. InitResourceManager must run before Document or Login is called, since both read its
 * Ready flag.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RENRINIXCommon
{
    public static class CommandAvailabilities
    {
        static IResourceManager resMan;

        public static void InitResourceManager(IResourceManager resourceManager)
        {
            resMan = resourceManager;
        }

        /// <summary>
        /// Allows the command to run as long as the resource manager is ready
        /// and there is an active document.
        /// </summary>
        public static bool Document(UIApplication applicationData, CategorySet selectedCategories) => resMan.Ready && (applicationData.ActiveUIDocument != null);
        /// <summary>
        /// Ignores the active document; only the resource manager's Ready flag decides.
        /// </summary>
        public static bool Login(UIApplication applicationData, CategorySet selectedCategories) => resMan.Ready;
        public static bool Full(UIApplication applicationData, CategorySet selectedCategories) => true;
        public static bool None(UIApplication applicationData, CategorySet selectedCategories) => false;
    }
}
