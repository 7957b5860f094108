/*
 * Revit external command that opens the entitlement management form and reports success to Revit.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

using TorraTia.Forms;

namespace TorraTia
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public class LicenseManagementCommand : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			EntitlementManagementForm entMgr = new EntitlementManagementForm();
			// Show is modeless, so Execute returns Succeeded at once while the form stays open.
			entMgr.Show();
			return Result.Succeeded;
		}
	}
}
