// Stand-in for Revit's API (the host program is not to be had here): only the members that the add-in calls,
// and RaiseApplicationInitialized, with which the host (stubs/RevitHost) or a test does Revit's part.
using System;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
	public class Application
	{
		public string LoginUserId { get; set; }
		public string Username { get; set; }
		public string VersionName { get; set; }
		public string VersionNumber { get; set; }
		public string VersionBuild { get; set; }
		public string CurrentUserAddinsLocation { get; set; }
	}

	public class ControlledApplication
	{
		public ControlledApplication(string currentUserAddinsLocation) { CurrentUserAddinsLocation = currentUserAddinsLocation; }

		public string CurrentUserAddinsLocation { get; }

		public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

		// Revit raises it once it has initialized, with its Application as the sender.
		public void RaiseApplicationInitialized(Application application)
			=> ApplicationInitialized?.Invoke(application, new ApplicationInitializedEventArgs());
	}
}
