using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RENRINIXCommon
{
    public static class CommandAvailabilities
    {
        /// <summary>
        /// Set by InitResourceManager. Document and Login read it, so calling either before
        /// initialization throws a NullReferenceException.
        /// </summary>
        static IResourceManager resMan;

        public static void InitResourceManager(IResourceManager resourceManager)
        {
            resMan = resourceManager;
        }

        /// <summary>
        /// Allows the command to run as long as the resource manager is ready
        /// and there is an active document.
        /// </summary>
        public static bool Document(UIApplication a, CategorySet b) => resMan.Ready && (a.ActiveUIDocument != null);
        public static bool Login(UIApplication a, CategorySet b) => resMan.Ready;
        /// <summary>
        /// Full and None ignore both arguments and never touch the resource manager.
        /// </summary>
        public static bool Full(UIApplication a, CategorySet b) => true;
        public static bool None(UIApplication a, CategorySet b) => false;
    }
}
