/*
 * Declares the delegate shapes for dynamically registered commands and their availability checks,
 * a loader contract that stores them under Guid keys, and a static facade over one loader
 * instance. Callers register a delegate pair and keep the returned Guid. They later pass that Guid
 * back to run the command or to test whether it is available. CommandLoader.Start must be called
 * before any other facade member, because each one forwards straight to the stored instance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;

namespace RENRINIXCommon
{
    /// <summary>
    /// A method that is called when some action needs to happen.
    /// This is the delegate type used for the dynamically registered commands.
    /// </summary>
    public delegate Result CommandDelegate(ExternalCommandData commandData, ref string message, ElementSet elements);
    /// <summary>
    /// A method that is called that determines if a command is available.
    /// This method is defined to emulate the Visibility of a button.
    /// </summary>
    public delegate bool AvailabilityDelegate(UIApplication applicationData, CategorySet selectedCategories);
    /// <summary>
    /// The internal part of the command architecture that allows the addition
    /// of commands into the compiler.
    /// </summary>
    public interface ICommandLoader
    {
        /// <summary>
        /// This location points to where the proxy DLL is created. Because we can't
        /// update DLLs while in use, any target dlls to load must be loaded with this
        /// path.
        /// </summary>
        string ProxyDLLLocation { get; }
        /// <summary>
        /// Registers a command dynamically, by way of creating a lambda that calls
        /// a function with compiled code to run. Because our project goals mean
        /// that we depend on dynamic code loading, this is a neccessary step to
        /// facilitate these instances.
        /// 
        /// This method returns a key that you can call to trigger the final results.
        /// </summary>
        /// <returns>The guid of the registered function, that's stored in the dlls.</returns>
        Guid RegisterAction(CommandDelegate del, AvailabilityDelegate avail = null);
        /// <summary>
        /// Calls a registered action, by accessing an external, dynamically loaded module.
        /// </summary>
        Result CallRegisteredAction(Guid key, ExternalCommandData commandData, ref string message, ElementSet elements);
        /// <summary>
        /// Determines if the registered availbility is ready to be triggered.
        /// </summary>
        bool CallRegisteredAvailability(Guid key, UIApplication applicationData, CategorySet selectedCategories);
    }

    public static class CommandLoader
    {
        /// <summary>
        /// Single process-wide loader that is null until Start is called, so earlier calls throw
        /// NullReferenceException. A later Start replaces it, and existing keys are then resolved
        /// by the new instance.
        /// </summary>
        static ICommandLoader commandLoader;

        public static void Start(ICommandLoader loaderInstance)
            => commandLoader = loaderInstance;

        /// <summary>
        /// avail may be left null; how a missing availability check is treated is up to the
        /// installed loader.
        /// </summary>
        public static Guid RegisterAction(CommandDelegate del, AvailabilityDelegate avail = null)
            => commandLoader.RegisterAction(del, avail);

        /// <summary>
        /// message is passed by ref so that any text the loader writes back reaches the caller's
        /// variable.
        /// </summary>
        public static Result CallRegisteredAction(Guid key, ExternalCommandData commandData, ref string message, ElementSet elements)
            => commandLoader.CallRegisteredAction(key, commandData, ref message, elements);

        /// <summary>
        /// Returns whatever the installed loader decides for this key.
        /// </summary>
        public static bool CallRegisteredAvailability(Guid key, UIApplication applicationData, CategorySet selectedCategories)
            => commandLoader.CallRegisteredAvailability(key, applicationData, selectedCategories);
    }
}
