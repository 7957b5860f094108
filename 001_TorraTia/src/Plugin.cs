/*
 * Starts the add-in inside Revit. OnStartup builds the service client, the offline ribbon and the
 * splash form, then defers work to Revit's ApplicationInitialized event, which creates the shared
 * resource manager and runs the login loop. A successful session passes the entitled products to
 * ResourceManager.Startup. RENRINIXModuleManager.Init downloads module assemblies, instantiates
 * their IModule types and registers their commands through a RENRINIXCommandLoader, which gets one
 * proxy GUID per command from an external builder process. The static ServiceClient, ServiceToken
 * and ResourceManager are shared with the rest of the add-in, and OnShutdown closes the session
 * and launches any downloaded core update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Events;

using TorraTia.Forms;
using TorraTia.QARCService;

using RENRINIXCommon;
using RENRINIXCommon.Resources;
using TorraTia.Properties;

namespace TorraTia
{
	/// <summary>
	/// Revit calls OnStartup once when the add-in loads and OnShutdown when Revit exits.
	/// </summary>
	public class CMSPlugin : IExternalApplication
	{
		#region Properties
		/// <summary>
		/// Per-user folder under Revit's add-ins location that holds ExternalCommands, which is
		/// wiped at both startup and shutdown, and Ephemeral, which is removed at shutdown.
		/// </summary>
		public static string AddinDataRoot { get; private set; }
		/// <summary>
		/// Default service address, used only when the LICENSING_SERVICE_ENDPOINT environment
		/// variable is unset.
		/// </summary>
		private const string endpointAddress = "https://licensing-service.example/Service.svc";
		#endregion

		#region Attributes
		/// <summary>
		/// PopulateUI stores this because ApplicationInitialized supplies only the Application,
		/// while ResourceManager.Startup also needs the UI application.
		/// </summary>
		private UIControlledApplication uiApp;
		/// <summary>
		/// Created at the end of PopulateUI, so it exists before ApplicationInitialized fires.
		/// Login, download and module progress are all reported through it.
		/// </summary>
		private StartupSplashForm splashForm;

		/// <summary>
		/// These are static so other classes can reach them. ServiceToken stays Guid.Empty until a
		/// session opens, and ResourceManager stays null until Revit raises ApplicationInitialized.
		/// </summary>
		internal static EVSABEXServiceClient ServiceClient { get; private set; }
		internal static Guid ServiceToken { get; private set; }
		internal static RENRINIXResourceManager ResourceManager { get; private set; }

        /// <summary>
        /// DownloadUpdate sets this only when the package finished without error or cancellation,
        /// and OnShutdown reads it to start the extractor.
        /// </summary>
        bool coreUpdatePending = false;
        #endregion

        #region Methods
        /// <summary>
        /// Any exception during setup returns Failed to Revit. Login is left to
        /// ApplicationInitialized because the full Application object is only handed over by that
        /// event.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
		{
			try
			{
				AddinDataRoot = application.ControlledApplication.CurrentUserAddinsLocation + "\\EVSABEXPlugin";
				application.ControlledApplication.ApplicationInitialized += ControlledApplication_ApplicationInitialized;

				//Initiate the a comms connection to the cms, at the address that LICENSING_SERVICE_ENDPOINT sets, if any
				string serviceAddress = Environment.GetEnvironmentVariable("LICENSING_SERVICE_ENDPOINT") ?? endpointAddress;
				// InitialiseWCFBinding takes the address by ref, so it can adjust serviceAddress
				// before the endpoint is built from it.
				ServiceClient = new EVSABEXServiceClient(RENRINIXCommon.WCFBinderHelper.InitialiseWCFBinding(ref serviceAddress), new EndpointAddress(serviceAddress));
                // A service call that takes longer than 45 seconds throws, and the login loop
                // counts that as one failed attempt.
                ServiceClient.InnerChannel.OperationTimeout = TimeSpan.FromSeconds(45);

                //Create the UI as best it can without a user
                PopulateUI(application);

                // The root is created first so the subfolder checks have a parent.
                // ExternalCommands is then recreated empty so proxy files from an earlier session
                // are gone before the builder writes new ones.
                Directory.CreateDirectory(AddinDataRoot);
                if (Directory.Exists(AddinDataRoot + @"\ExternalCommands"))
                    Directory.Delete(AddinDataRoot + @"\ExternalCommands", true);
				Directory.CreateDirectory(AddinDataRoot + @"\ExternalCommands");
				return Result.Succeeded;
			}
			catch
			{
				return Result.Failed;
			}
		}

		/// <summary>
		/// Cleanup runs in order: stop the resource manager, close the session with the stored
		/// token, launch any pending update, then delete the temporary folders.
		/// </summary>
		public Result OnShutdown(UIControlledApplication application)
		{
			//Session close
			try
			{
				//Close resource manager
				ResourceManager.Shutdown();

				//Send the close session call
				SessionCloseRequest scr = new SessionCloseRequest() { Token = ServiceToken };
				// A failed close call is swallowed so the update launch and the folder cleanup
				// still run.
				try
				{
					ServiceClient.CloseSession(scr);
				}
				catch { }

                //Start process to install core plugin update if it was pending
                if (coreUpdatePending)
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Autodesk\ApplicationPlugins\EVSABEX.bundle\RENRINIXUpdateExtractor.exe",
                        WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Autodesk\ApplicationPlugins\EVSABEX.bundle",
                    });

                // Each deletion has its own guard, so a locked file in one folder does not stop
                // the other deletion or the Succeeded result.
                try
                {
                    Directory.Delete(AddinDataRoot + @"\ExternalCommands", true);

                }
                catch { }
                try
                {
                    Directory.Delete(AddinDataRoot + @"\Ephemeral", true);
                }
                catch { }

                return Result.Succeeded;
			}
			catch
			{
				return Result.Failed;
			}
		}

		//Triggers child module loads when the application has finished loading
		void ControlledApplication_ApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
		{
			// sender is Revit's Application. ResourceManager must exist before authentication
			// because a successful login calls ResourceManager.Startup on it.
			ResourceManager = new RENRINIXResourceManager(sender as Autodesk.Revit.ApplicationServices.Application, splashForm);
            RENRINIXAuthenticate(sender as Autodesk.Revit.ApplicationServices.Application);
            // This runs after authentication returns, whether login succeeded, was cancelled,
            // failed or found no products.
            RENRINIXCommon.CommandAvailabilities.InitResourceManager(ResourceManager);
        }

        /// <summary>
        /// Shows the login form in a loop. The loop ends on cancel, on a third connection error,
        /// when no products are found, or after startup is attempted. Only a rejected status goes
        /// round again, with showCredFail set.
        /// </summary>
        private void RENRINIXAuthenticate(Autodesk.Revit.ApplicationServices.Application revitApplication)
        {
            splashForm.UpdateProgress(0, "Logging In...");
            // The version sent comes from the assembly that contains RENRINIXResourceManager, not
            // from this add-in's assembly.
            Version pluginVersion = Assembly.GetAssembly(typeof(RENRINIXResourceManager)).GetName().Version;
            SessionResponse2 sessionData = null;
            bool showCredFail = false;
            while (true)
            {
                //Show login form
                splashForm.Hide();
                // The form is told whether the previous attempt was rejected and whether Revit has
                // a signed-in user.
                StartupLoginForm login = new StartupLoginForm(showCredFail, !string.IsNullOrWhiteSpace(revitApplication.LoginUserId));
                DialogResult res = login.ShowDialog();
                splashForm.Show();

                // Pumps pending window messages so the re-shown splash repaints before the
                // blocking service calls.
                Application.DoEvents();

                //User pressed continue without logging in, exit
                if (res != DialogResult.OK)
                {
                    splashForm.UpdateProgress(1, "Plugin load cancelled", true);
                    splashForm.CompleteAndClose(true);
                    return;
                }

                // Both methods can go in one request: the A360 entry when Revit's LoginUserId is
                // set, and StoreLogin when a username was typed. If neither applies, the array is
                // empty.
                List<SessionRequest2.AuthenticationInformation> auth = new List<SessionRequest2.AuthenticationInformation>();
                SessionRequest2 s = new SessionRequest2()
                {
                    ClientPluginVersion = pluginVersion,
                    ClientInfo = new SessionRequest2.ClientInformation()
                    {
                        Family = SessionRequest2.ClientInformation.ClientFamily.Autodesk_Revit,
                        VersionName = revitApplication.VersionName,
                        VersionNumber = revitApplication.VersionNumber,
                        BuildNumber = revitApplication.VersionBuild
                    }
                };

                //Check for A360 Login Available
                if (!string.IsNullOrWhiteSpace(revitApplication.LoginUserId))
                    auth.Add(new SessionRequest2.AuthenticationInformation()
                    {
                        AuthType = SessionRequest2.AuthenticationInformation.AuthenticationType.A360,
                        Attributes = new Dictionary<SessionRequest2.AuthenticationInformation.AuthenticationAttribute, string>()
                        {
                            { SessionRequest2.AuthenticationInformation.AuthenticationAttribute.Key, revitApplication.LoginUserId },
                            { SessionRequest2.AuthenticationInformation.AuthenticationAttribute.Username, revitApplication.Username },
                        }
                    });

                //Check creds form result
                if (!string.IsNullOrWhiteSpace(login.Username))
                    auth.Add(new SessionRequest2.AuthenticationInformation()
                    {
                        AuthType = SessionRequest2.AuthenticationInformation.AuthenticationType.StoreLogin,
                        Attributes = new Dictionary<SessionRequest2.AuthenticationInformation.AuthenticationAttribute, string>()
                        {
                            { SessionRequest2.AuthenticationInformation.AuthenticationAttribute.Username, login.Username },
                            { SessionRequest2.AuthenticationInformation.AuthenticationAttribute.Password, login.Password },
                        }
                    });

                //Send authenication request
                s.Authentication = auth.ToArray();
                // Up to three attempts. An exception on attempt 1 or 2 retries, and on attempt 3
                // it reports the error and abandons login. Any response that returns, whatever its
                // status, breaks out at once.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        splashForm.UpdateProgress(0, string.Format("Connection Attempt {0}/3", i + 1));
                        sessionData = ServiceClient.OpenSession2(s);
                    }
                    catch (Exception err)
                    {
						//On third retry, bug out
						if (i == 2)
						{
							splashForm.UpdateProgress(1, "Authentication Error - " + err.Message, true);
							splashForm.CompleteAndClose(true);
							MessageBox.Show("EVSABEX For Revit was unable to log in due to an unexpected error." + Environment.NewLine + "If this error recurs, please contact EVSABEX Systems for support." + Environment.NewLine + Environment.NewLine + "Diagnostic Information - " + err.Message);
							return;
						}
						//Otherwise, retry
                        continue;
                    }
                    break;
                }

                //React to authenication request results
                if (sessionData.Status == SessionResponse2.SessionStatus.Success)
                {
                    // Kept for OnShutdown's close request.
                    ServiceToken = sessionData.Token;

                    //Ask to download update if available
                    if (sessionData.PluginUpdateSas != null)
                    {
                        // Answering Yes blocks in DownloadUpdate until the package has finished,
                        // before any products load.
                        var req = MessageBox.Show("There is an updated version of the EVSABEX For Revit core components available. Would you like to download them now and install when you next restart?", "Update Available", MessageBoxButtons.YesNo);
                        if (req == DialogResult.Yes)
                        {
                            DownloadUpdate(sessionData.PluginUpdateSas);
                        }
                    }

                    // With an empty product list the splash reports it and login ends without
                    // starting the resource manager.
                    if (sessionData.AvailableProducts.Any())
                    {
                        try
                        {
                            splashForm.UpdateProgress(0, "Loading...");
                            ResourceManager.Startup(revitApplication, uiApp, sessionData.AvailableProducts);

                            // Runs only if Startup succeeded. An exception here is reported the
                            // same way as a startup error.
                            CheckMaterialsDirPermissions();

                            splashForm.CompleteAndClose();
                        }
                        catch (Exception err)
                        {
                            splashForm.UpdateProgress(1, "Startup Error - " + err.Message, true);
                            splashForm.CompleteAndClose(true);
                            MessageBox.Show(err.Message);
                        }
                        // Leaves the login loop after startup whether or not it threw, so the user
                        // is not asked to log in again.
                        break;
                    }
                    else
                    {
                        splashForm.UpdateProgress(1, "No Active Entitlements Found");
                        splashForm.CompleteAndClose(true);
                        return;
                    }
                }
                else
                {
                    // Any status other than Success shows the server's message and reopens the
                    // login form with the failure flag.
                    MessageBox.Show("There was an error authenticating your account with EVSABEX 4 Revit" + Environment.NewLine + sessionData.Message, "Error Authenticating Account");
                    showCredFail = true;
                    continue;
                }
            }
        }

        /// <summary>
        /// Builds what works without a session: the EVSABEX tab, the Manage button and the splash
        /// form.
        /// </summary>
        private void PopulateUI(UIControlledApplication application)
		{
			uiApp = application;

            //Build the UI that's available with no license connection
            string codePath = Assembly.GetAssembly(GetType()).CodeBase;
            // CodeBase is a file URI. Removing the scheme prefix leaves the local path Revit uses
            // to load the command class.
            codePath = codePath.Replace(@"file:///", "");

			try
			{
				// Creating a tab that already exists throws Revit's ArgumentException, which is
				// ignored so the existing tab is reused.
				application.CreateRibbonTab("EVSABEX");
			}
			catch (Autodesk.Revit.Exceptions.ArgumentException) { }

			//EVSABEX Licensing Management Button
			RibbonPanel licensingRibbon = application.CreateRibbonPanel("EVSABEX", "Licensing");
			// Revit resolves the command and availability classes by these string names in the
			// assembly at codePath, so renaming either class means updating the literals.
			PushButtonData licensingManagementButtonData = new PushButtonData("EVSABEXLicensing", "Manage", codePath, "TorraTia.LicenseManagementCommand") { AvailabilityClassName = "TorraTia.LoginAvailability" };
			licensingManagementButtonData.LargeImage = Resources.qarc_licencing.ToImageSource();
			licensingRibbon.AddItem(licensingManagementButtonData);

            //Create splash screen
            splashForm = new StartupSplashForm();
        }

        /// <summary>
        /// Blocks the caller until the async download completes, polling so the splash shows
        /// progress. The package always goes to UpdatePackage.zip in the bundle folder.
        /// </summary>
        private void DownloadUpdate(string sasEndpoint)
        {
            using (WebClient wc = new WebClient())
            {
                // These locals are captured and written by the WebClient event handlers, then read
                // by the polling loop below.
                float downloadProgress = 0f;
                bool downloadFailed = false, downloadDone = false;
                wc.DownloadProgressChanged += (sender, e) =>
                {
                    // ProgressPercentage runs from 0 to 100. For example, 37 becomes 0.37 for the
                    // splash bar.
                    downloadProgress = e.ProgressPercentage / 100f;
                };
                wc.DownloadFileCompleted += (sender, e) =>
                {
                    // Cancellation counts as failure, so only a clean finish marks the update
                    // pending.
                    downloadFailed = e.Error != null || e.Cancelled;
                    downloadProgress = 1f;
                    downloadDone = true;
                };
                wc.DownloadFileAsync(new Uri(sasEndpoint), Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Autodesk\ApplicationPlugins\EVSABEX.bundle\UpdatePackage.zip");
                // Polls every 50 ms. DoEvents keeps the UI thread pumping messages so the
                // WebClient callbacks and the splash repaint can run while it waits.
                while (!downloadDone)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                    splashForm.UpdateProgress(downloadProgress, "Downloading Update...");
                }
                coreUpdatePending = !downloadFailed;
            }
        }

		/// <summary>
		/// Probes write access by creating and removing a Testing folder in Revit's shared
		/// Materials directory. Only an access denial triggers the permission grant. Other
		/// exceptions propagate to the caller's startup-error handler.
		/// </summary>
		private static void CheckMaterialsDirPermissions()
        {
			try
			{
                Directory.CreateDirectory(@"C:\Program Files (x86)\Common Files\Autodesk Shared\Materials\Testing");
                Directory.Delete(@"C:\Program Files (x86)\Common Files\Autodesk Shared\Materials\Testing");
            }
			catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Directory permissions for Revit's Shared Materials directory need to be changed in order to allow EVSABEX 4 Revit to automatically download supporting materials." + Environment.NewLine +
                    "Please select 'Yes' on the UAC prompt to follow.", "", MessageBoxButtons.OK);
                // Starts icacls with the runas verb, granting the current domain user modify
                // rights (:M) recursively (/T), and waits for it to exit.
                Process.Start(new ProcessStartInfo()
                {
                    FileName = @"C:\Windows\System32\icacls.exe",
                    WorkingDirectory = @"C:\Windows\System32",
                    Arguments = @"""c:\Program Files (x86)\Common Files\Autodesk Shared\Materials"" /grant """ + Environment.UserDomainName + @"\" + Environment.UserName + @""":M /T",
                    Verb = "runas"
                }).WaitForExit();
            }
        }
		#endregion
	}

	#region CommandLoader
	/// <summary>
	/// Hands out proxy command GUIDs from an external builder process and forwards calls on those
	/// GUIDs to the delegates that modules registered.
	/// </summary>
	class RENRINIXCommandLoader : ICommandLoader
	{
		/// <summary>
		/// Talks to the builder line by line: writing "build" returns one GUID on its stdout, and
		/// writing "done" ends it.
		/// </summary>
		private Process builderProcess;
		/// <summary>
		/// Stored so that later calls rethrow the original start failure instead of failing on a
		/// null process.
		/// </summary>
		private Exception builderStartError;

		/// <summary>
		/// Both maps use the same GUID from RegisterAction as their key. The availability entry may
		/// be null when none was given.
		/// </summary>
		private Dictionary<Guid, CommandDelegate> functionMap = new Dictionary<Guid, CommandDelegate>();
		private Dictionary<Guid, AvailabilityDelegate> availabilityMap = new Dictionary<Guid, AvailabilityDelegate>();

		/// <summary>
		/// Starts the builder with the quoted ExternalCommands path as its argument. A start
		/// failure is stored rather than thrown, so construction always succeeds.
		/// </summary>
		internal RENRINIXCommandLoader(string addinCodeRoot, string addinDataRoot)
		{
			string builderPath = addinCodeRoot + @"\RENRINIXRedirectBuilder\RENRINIXRedirectBuilder.exe";
			string builderWD = addinCodeRoot + @"\RENRINIXRedirectBuilder";
			string builderArgs = "\"" + addinDataRoot + @"\ExternalCommands""";
			ProxyDLLLocation = addinDataRoot + @"\ExternalCommands";

			//Started the proxy builder process
			try
			{
				builderProcess = Process.Start(new ProcessStartInfo()
				{
					FileName = builderPath,
					WorkingDirectory = builderWD,
					Arguments = builderArgs,
					UseShellExecute = false,
					RedirectStandardInput = true,
					RedirectStandardOutput = true
                });
			}
			catch (Exception err)
			{
				builderStartError = err;
			}
		}

		/// <summary>
		/// Must run once, after every RegisterAction call, because it ends and disposes the builder
		/// before handing this loader to CommandLoader.Start.
		/// </summary>
		internal void FinishInit()
		{
			if (builderProcess == null)
				throw builderStartError;
			//Inform builder that plugin work is done
			builderProcess.StandardInput.WriteLine("done");
			builderProcess.WaitForExit();
			builderProcess.Dispose();

			//Load all command methods
			CommandLoader.Start(this);
		}

		#region ICommandLoader
		public string ProxyDLLLocation { get; private set; }

		/// <summary>
		/// Each call asks the builder for one GUID synchronously. ReadLine blocks until the builder
		/// answers, and Guid.Parse throws if the line is not a GUID.
		/// </summary>
		public Guid RegisterAction(CommandDelegate del, AvailabilityDelegate avail = null)
		{
			if (builderProcess == null)
				throw builderStartError;
			builderProcess.StandardInput.WriteLine("build");

			//Read new GUID from builder process' STDOUT
			Guid key = Guid.Parse(builderProcess.StandardOutput.ReadLine());

			// Dictionary.Add throws on a repeated key, so every GUID the builder returns must be
			// new.
			functionMap.Add(key, del);
			availabilityMap.Add(key, avail);

			return key;
		}

		public Autodesk.Revit.UI.Result CallRegisteredAction(Guid key, ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// Looks the delegate up by GUID. A GUID that was never registered throws
			// KeyNotFoundException.
			return functionMap[key].Invoke(commandData, ref message, elements);
		}

		public bool CallRegisteredAvailability(Guid key, UIApplication applicationData, CategorySet selectedCategories)
		{
			return availabilityMap[key].Invoke(applicationData, selectedCategories);
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Dispose deletes the referenced file and ignores any error, so a using block removes the file
	/// without risk of throwing.
	/// </summary>
	class RENRINIXEphemeralFileRef : IEphemeralFile
	{
		#region IEphemeralFile
		public string FileLocation { get; internal set; }

		public void Dispose()
		{
			try
			{
				File.Delete(FileLocation);
			}
			catch { }
		}
		#endregion
	}

	#region ModuleManager

	/// <summary>
	/// Loads module assemblies from byte arrays and answers the AppDomain's assembly-resolve
	/// requests from the ones it holds.
	/// </summary>
	class RENRINIXModuleManager
	{
		/// <summary>
		/// Keyed by full assembly name. The values also serve the simple-name fallback in the
		/// resolver.
		/// </summary>
		private Dictionary<string, Assembly> loadedAssemblyReference;

		//Parses an assembly name based on the assumed standard format of [Name], Version=.....
		//Result value is the first capture group of the regular expression
		private static readonly System.Text.RegularExpressions.Regex AssmNameMatcher = new System.Text.RegularExpressions.Regex(@"^(.+?),");

		internal RENRINIXModuleManager()
		{
			loadedAssemblyReference = new Dictionary<string, Assembly>();

			//Add RENRINIXCommon to loaded assemblies to prevent confusion if a module team bundles local copies
            Assembly cmn = Assembly.GetAssembly(typeof(IModule));
            loadedAssemblyReference.Add(cmn.FullName, cmn);

            // The handler is never detached, so this manager keeps answering resolution requests
            // after Init returns.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly res = null;
            if (loadedAssemblyReference.ContainsKey(args.Name))
                res = loadedAssemblyReference[args.Name];
            else
                res = loadedAssemblyReference.Values.FirstOrDefault(assm => AssmNameMatcher.Match(assm.FullName).Groups[1].Value == AssmNameMatcher.Match(args.Name).Groups[1].Value);
            return res;
        }

        //Returns the startup results of all modules that were loaded
        internal IList<ModuleStartupResult> Init(UIControlledApplication uiApp, IResourceManager resourceManager, IList<CMSResource> moduleResources, StartupSplashForm splashForm, string codeRoot, string dataRoot)
        {
			List<ModuleStartupResult> results = new List<ModuleStartupResult>();
			// Progress is split into halves: with 4 resources the total is 8, so each download
			// adds 0.125 and the pass ends at 0.5. Duplicate RequestIds mean fewer steps, so this
			// phase stops short of 0.5.
			float loadProgress = 0, totalToLoad = moduleResources.Count * 2;

			void UpdateProgressFraction()
            {
				splashForm.UpdateProgress(loadProgress / totalToLoad);
			}
			splashForm.UpdateProgress(0, "Loading Modules (Downloading)...");

			//Init command loader and match up command requests
			RENRINIXCommandLoader cmdLoader = new RENRINIXCommandLoader(codeRoot, dataRoot);

			//Pull all required modules (supports "teams" system where BBB and BBB+ Extended can both require BBB)
			foreach (var m in moduleResources.GroupBy(m => m.RequestId).Select(mg => mg.First()))
			{
				//Download resources
				Task<byte[]> t = resourceManager.GetResourceAsync(m, null, null);
				// Downloads run one at a time, and Wait blocks the calling thread for each one.
				t.Wait();
				byte[] mod = t.Result;

				//Load module assembly and register it for resolution, if it downloaded
				if (mod != null)
				{
					// A load failure, or a full name already held, is swallowed so one bad module
					// does not stop the rest.
					try
					{
						Assembly asm = Assembly.Load(mod);
						loadedAssemblyReference.Add(asm.FullName, asm);
					}
					catch { }
				}
				loadProgress++;
				UpdateProgressFraction();
			}

			//Init all loaded modules
			splashForm.UpdateProgress(.5f, "Loading Modules (Linking)...");
			// Rescales progress for the link pass: loadProgress continues from the download count,
			// and the total adds the held-assembly count. With 4 resources and 5 held assemblies
			// (4 modules plus the common one), progress resumes at 4/9 and ends at 9/9.
			totalToLoad = moduleResources.Count + loadedAssemblyReference.Values.Count;
			UpdateProgressFraction();
            foreach (var assm in loadedAssemblyReference.Values)
            {
				try
				{
					// Interfaces are matched by simple name rather than type identity, and the
					// common assembly is scanned as well. If GetTypes throws, the whole assembly
					// is skipped.
					foreach (var modType in assm.GetTypes().Where(t => t.GetInterfaces().Any(i => i.Name == typeof(IModule).Name)))
					{
						try
						{
							// A public parameterless constructor is required. A type without one,
							// or one whose Init throws, is skipped and adds no result.
							IModule m = modType.GetConstructor(Type.EmptyTypes).Invoke(null) as IModule;
							results.Add(m.Init(uiApp, resourceManager, cmdLoader));
						}
						catch { }
					}
				}
				catch { }
				loadProgress++;
				UpdateProgressFraction();
			}
			// Must follow the link pass, because every module registers its commands through
			// cmdLoader before the builder is ended here. A builder that never started makes this
			// throw out of Init.
			cmdLoader.FinishInit();
			return results;
        }
	}

	#endregion
}
