using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace TorraTia
{
	/// <summary>
	/// Enabled only when the resource manager reports ready and a document is open in the UI.
	/// </summary>
	public class DocumentAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication a, CategorySet b)
		{
			return CMSPlugin.ResourceManager.Ready && a.ActiveUIDocument != null;
		}
	}

	/// <summary>
	/// Enabled once the resource manager reports ready, even with no document open.
	/// </summary>
	public class LoginAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication a, CategorySet b)
		{
			return CMSPlugin.ResourceManager.Ready;
		}
	}

	public class FullAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication a, CategorySet b)
		{
			return true;
		}
	}

	public class NoAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication a, CategorySet b)
		{
			return false;
		}
	}
}
