/*
 * Revit calls these classes to decide whether a ribbon command is enabled. Two follow the shared
 * resource manager's Ready flag, and DocumentAvailability also needs an open document. The other
 * two always enable or always disable a command.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace TorraTia
{
	public class DocumentAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			// An active UI document is needed as well, so these commands stay disabled while no
			// project is open, even after login.
			return CMSPlugin.ResourceManager.Ready && applicationData.ActiveUIDocument != null;
		}
	}

	public class LoginAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			return CMSPlugin.ResourceManager.Ready;
		}
	}

	public class FullAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			return true;
		}
	}

	public class NoAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			return false;
		}
	}
}
