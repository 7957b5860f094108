using System.Windows.Forms;

namespace RENRINIXCommon
{
    /// <summary>
    /// An instance of a module that can be configured by RENRINIX will implement this interface. 
    /// It provides a mechanism to control modules with extra configuration, such as our Admin module,
    /// to manage the information app vendors host on it, or users with local files.
    /// </summary>
    public interface IConfigurable : IModule
    {
        /// <summary>
        /// Returns a Control instance that acts as a configuration window or panel.
        /// </summary>
        UserControl ConfigurationControl { get; }
    }
}
