using Autodesk.Revit.UI;
using RENRINIXCommon.Resources;

namespace RENRINIXCommon
{
    /// <summary>
    /// Because individual modules can be added programitcally after the main
    /// session starts, we can't initiate them internally in the DLL. Therefore,
    /// we need to instantiate these modules in that fashion. By implementing
    /// this interface, and defining a constructor with no required input
    /// parameters, RENRINIX will allow users or vendors to dynamically add functionality
    /// to tools that people use regularily.
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Receives the host's resource manager and command loader. The returned object reports the
        /// outcome and carries the module's resource definitions, containers and load behaviours.
        /// </summary>
        ModuleStartupResult Init(UIControlledApplication UIApp, IResourceManager resourceManager, ICommandLoader commandLoader);
    }
}
