// Stand-in for Revit's API (the host program is not to be had here): only the members that the add-in calls.
namespace Autodesk.Revit.DB
{
	public class CategorySet { }

	public class ElementSet { }
}

namespace Autodesk.Revit.DB.Events
{
	public class ApplicationInitializedEventArgs : System.EventArgs { }
}

namespace Autodesk.Revit.Attributes
{
	public enum TransactionMode { Manual }

	public enum RegenerationOption { Manual }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class TransactionAttribute : System.Attribute
	{
		public TransactionAttribute(TransactionMode mode) { Mode = mode; }
		public TransactionMode Mode { get; }
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class RegenerationAttribute : System.Attribute
	{
		public RegenerationAttribute(RegenerationOption option) { Option = option; }
		public RegenerationOption Option { get; }
	}
}

namespace Autodesk.Revit.Exceptions
{
	public class ArgumentException : System.Exception
	{
		public ArgumentException(string message) : base(message) { }
	}
}
