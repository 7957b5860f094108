// The one short example that does Revit's part, and no more: it reads an add-in manifest (.addin), loads the assembly
// it names, creates the class and calls OnStartup; raises ApplicationInitialized; shows the ribbon's buttons in a
// window, running a button's command when its availability class allows it; and calls OnShutdown when the window
// closes. Usage: RevitHost.exe PATH.addin [LOGIN_USER_ID USERNAME]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
	/// <summary>
	/// The one UIApplication is shared by every availability check. Its ActiveUIDocument is never
	/// set here, so it stays null.
	/// </summary>
	static class Program
	{
		static readonly UIApplication uiApplication = new UIApplication();

		/// <summary>
		/// The WinForms window, and any dialog the add-in shows from its own code, run on this
		/// thread, which WinForms expects to be STA.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			// Takes either the manifest alone or the manifest plus both user fields; any other
			// count exits with 2.
			if (args.Length != 1 && args.Length != 3)
			{
				Console.Error.WriteLine("usage: RevitHost.exe PATH.addin [LOGIN_USER_ID USERNAME]");
				return 2;
			}
			string addinPath = Path.GetFullPath(args[0]);
			// Only the first AddIn whose Type is Application is loaded, and other entries are
			// ignored. First throws if there is none.
			XElement addin = XDocument.Load(addinPath).Descendants("AddIn").First(a => (string)a.Attribute("Type") == "Application");
			// Without the two optional arguments, LoginUserId and Username are empty strings.
			Application application = new Application
			{
				VersionName = "Autodesk Revit 2024",
				VersionNumber = "2024",
				VersionBuild = "24.0.0.0",
				LoginUserId = args.Length == 3 ? args[1] : "",
				Username = args.Length == 3 ? args[2] : "",
			};
			// The per-user add-ins folder for the version number is created up front, so the
			// add-in finds it in place.
			application.CurrentUserAddinsLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "Revit", "Addins", application.VersionNumber);
			Directory.CreateDirectory(application.CurrentUserAddinsLocation);
			UIControlledApplication uiControlledApplication = new UIControlledApplication(new ControlledApplication(application.CurrentUserAddinsLocation));

			// The manifest's Assembly is taken relative to the manifest's folder. If FullClassName
			// names no type, CreateInstance gives null, and the OnStartup and OnShutdown calls
			// then throw inside Report, which prints the exception.
			Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(addinPath), (string)addin.Element("Assembly")));
			IExternalApplication externalApplication = (IExternalApplication)assembly.CreateInstance((string)addin.Element("FullClassName"));
			// OnStartup runs before the ribbon is read, and the ribbon is read only once. Buttons
			// added later, for example in the ApplicationInitialized handler, never appear in the
			// window.
			Report("OnStartup", () => Console.WriteLine("OnStartup: " + externalApplication.OnStartup(uiControlledApplication)));

			Form window = new Form { Text = "Revit (host example)", Width = 480, Height = 240 };
			FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Fill };
			window.Controls.Add(ribbon);
			Console.WriteLine("Ribbon:" + (uiControlledApplication.RibbonTabs.Any() ? "" : " (empty)"));
			foreach (string tab in uiControlledApplication.RibbonTabs)
				foreach (RibbonPanel panel in uiControlledApplication.GetRibbonPanels(tab))
					foreach (PushButtonData buttonData in panel.Items)
					{
						Console.WriteLine("  " + tab + " / " + panel.Name + " / " + buttonData.Text + " -> " + buttonData.ClassName);
						Button button = new Button { Text = buttonData.Text, AutoSize = true };
						// Each foreach iteration has its own buttonData, so each button runs its
						// own command.
						button.Click += (sender, e) => Report(buttonData.ClassName, () => RunCommand(buttonData));
						ribbon.Controls.Add(button);
					}

			// Raised before Application.Run, so the add-in's handler finishes before the window
			// appears.
			Report("ApplicationInitialized", () => uiControlledApplication.ControlledApplication.RaiseApplicationInitialized(application));

			// Run blocks until the window closes; only then is OnShutdown called.
			System.Windows.Forms.Application.Run(window);
			Report("OnShutdown", () => Console.WriteLine("OnShutdown: " + externalApplication.OnShutdown(uiControlledApplication)));
			return 0;
		}

		static void RunCommand(PushButtonData buttonData)
		{
			// AssemblyName is used as given, unlike the manifest's Assembly, which is joined to
			// the manifest's folder.
			Assembly assembly = Assembly.LoadFrom(buttonData.AssemblyName);
			// With no availability class the command always runs; with one, it runs only when
			// IsCommandAvailable returns true.
			if (buttonData.AvailabilityClassName != null
				&& !((IExternalCommandAvailability)assembly.CreateInstance(buttonData.AvailabilityClassName)).IsCommandAvailable(uiApplication, new CategorySet()))
			{
				Console.WriteLine(buttonData.Text + ": not available");
				return;
			}
			string message = "";
			// The message starts empty and is printed only when the command sets it.
			Result result = ((IExternalCommand)assembly.CreateInstance(buttonData.ClassName)).Execute(new ExternalCommandData(), ref message, new ElementSet());
			Console.WriteLine(buttonData.Text + ": " + result + (message == "" ? "" : " - " + message));
		}

		// Prints an exception that the add-in throws into the host, as Revit reports it, and goes on
		static void Report(string what, Action action)
		{
			// Every exception is caught and printed, so a failing startup, event or command does
			// not end the host.
			try
			{
				action();
			}
			catch (Exception err)
			{
				Console.WriteLine("The add-in threw an exception in " + what + ": " + err);
			}
		}
	}
}
