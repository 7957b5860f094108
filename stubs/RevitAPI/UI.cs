// Stand-in for Revit's API (the host program is not to be had here): only the members that the add-in calls,
// and the ribbon read back (RibbonTabs, GetRibbonPanels, Items), which the host (stubs/RevitHost) shows.
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
	public enum Result { Succeeded, Failed, Cancelled }

	public interface IExternalApplication
	{
		Result OnStartup(UIControlledApplication application);
		Result OnShutdown(UIControlledApplication application);
	}

	public interface IExternalCommand
	{
		Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
	}

	public interface IExternalCommandAvailability
	{
		bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
	}

	public class UIDocument { }

	public class UIApplication
	{
		public UIDocument ActiveUIDocument { get; set; }
	}

	public class ExternalCommandData { }

	public class UIControlledApplication
	{
		private readonly Dictionary<string, List<RibbonPanel>> tabs = new Dictionary<string, List<RibbonPanel>>();

		public UIControlledApplication(ControlledApplication controlledApplication) { ControlledApplication = controlledApplication; }

		public ControlledApplication ControlledApplication { get; }

		public IEnumerable<string> RibbonTabs => tabs.Keys;

		public void CreateRibbonTab(string tabName)
		{
			if (tabs.ContainsKey(tabName))
				throw new Exceptions.ArgumentException("Tab " + tabName + " exists already.");
			tabs.Add(tabName, new List<RibbonPanel>());
		}

		/// <summary>
		/// A tab that was never created throws KeyNotFoundException from the dictionary in this
		/// stub, where Revit throws its own ArgumentException.
		/// </summary>
		public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
		{
			RibbonPanel panel = new RibbonPanel(panelName);
			tabs[tabName].Add(panel);
			return panel;
		}

		public List<RibbonPanel> GetRibbonPanels(string tabName) => tabs[tabName];
	}

	public class RibbonPanel
	{
		internal RibbonPanel(string name) { Name = name; }

		public string Name { get; }

		public List<PushButtonData> Items { get; } = new List<PushButtonData>();

		/// <summary>
		/// Returns nothing in this stub; Revit's AddItem returns the RibbonItem it created.
		/// </summary>
		public void AddItem(PushButtonData itemData) => Items.Add(itemData);
	}

	public class PushButtonData
	{
		// Kept as object, so that the class loads where WPF (System.Windows.Media) is missing.
		private object largeImage;

		public PushButtonData(string name, string text, string assemblyName, string className)
		{
			Name = name;
			Text = text;
			AssemblyName = assemblyName;
			ClassName = className;
		}

		public string Name { get; }
		public string Text { get; }
		public string AssemblyName { get; }
		public string ClassName { get; }
		public string AvailabilityClassName { get; set; }
		public System.Windows.Media.ImageSource LargeImage
		{
			get => (System.Windows.Media.ImageSource)largeImage;
			set => largeImage = value;
		}
	}
}
