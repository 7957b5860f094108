using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using TorraTia.Forms;
using TorraTia.QARCService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorraTia.Tests
{
	// The test's own licensing service on loopback, which grants what the test sets and keeps what it is sent, with an
	// HTTP listener that serves the files it authorizes. The shipped stand-in refuses everything: these tests begin
	// behind the licence check.
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
	public sealed class TestLicensingService : IEVSABEXService, IDisposable
	{
		readonly ServiceHost host;
		readonly HttpListener files = new HttpListener();
		public readonly string FilesAddress = "http://127.0.0.1:" + FreePort() + "/";

		public TestLicensingService()
		{
			// Mono's WCF client can wait on a reply that it posted to the WinForms synchronization context of the
			// thread that waits: the forms of this thread get none
			WindowsFormsSynchronizationContext.AutoInstall = false;
			SynchronizationContext.SetSynchronizationContext(null);
			Address = "http://127.0.0.1:" + FreePort() + "/Service.svc";
			host = new ServiceHost(this);
			host.AddServiceEndpoint(typeof(IEVSABEXService), new BasicHttpBinding(), Address);
			host.Open();
			files.Prefixes.Add(FilesAddress);
			files.Start();
			new Thread(ServeFiles) { IsBackground = true }.Start();
		}

		public string Address { get; }
		public ConcurrentQueue<object> Received { get; } = new ConcurrentQueue<object>();
		public Func<SessionRequest2, SessionResponse2> Session = request => new SessionResponse2 { Status = SessionResponse2.SessionStatus.Refused, Message = "refused" };
		public QARCResponse.ResponseStatus Status = QARCResponse.ResponseStatus.Success;
		public EntitlementResponseItem[] Entitlements = new EntitlementResponseItem[0];
		public ConcurrentDictionary<Guid, byte[]> Files { get; } = new ConcurrentDictionary<Guid, byte[]>();
		public int Downloads;

		public IEnumerable<T> Sent<T>() => Received.OfType<T>();

		public SessionResponse2 OpenSession2(SessionRequest2 request) { Received.Enqueue(request); return Session(request); }
		public void CloseSession(SessionCloseRequest request) => Received.Enqueue(request);
		public void RecordUse(UsageRequest request) => Received.Enqueue(request);

		public EntitlementResponse GetEntitlements(EntitlementRequest request)
		{
			Received.Enqueue(request);
			return new EntitlementResponse { Status = Status, Message = "refused", Entitlements = Entitlements };
		}

		public EntitlementRedemptionResponse RegisterEntitlement(EntitlementRedemption request)
		{
			Received.Enqueue(request);
			return new EntitlementRedemptionResponse { Status = Status, Message = "refused", Entitlements = Entitlements, RedeemedItemName = "Product" };
		}

		public EntitlementDelegateResponse DelegateEntitlement(EntitlementDelegateRequest request)
		{
			Received.Enqueue(request);
			return new EntitlementDelegateResponse { Status = Status, Message = "refused", Entitlements = Entitlements };
		}

		public MultibandFileResponse GetFileMultiband(FileRequest request)
		{
			Received.Enqueue(request);
			return Files.ContainsKey(request.File)
				? new MultibandFileResponse { Status = FileRequestStatus.AuthorizedForDownload, DownloadUri = FilesAddress + request.File }
				: new MultibandFileResponse { Status = FileRequestStatus.NotAuthorized };
		}

		void ServeFiles()
		{
			while (files.IsListening)
			{
				try
				{
					HttpListenerContext context = files.GetContext();
					Interlocked.Increment(ref Downloads);
					byte[] data = Files[Guid.Parse(context.Request.Url.AbsolutePath.Trim('/'))];
					context.Response.OutputStream.Write(data, 0, data.Length);
					context.Response.Close();
				}
				catch (Exception) { }
			}
		}

		public void Dispose()
		{
			files.Close();
			host.Abort();
		}

		static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}

	// The add-in as Revit loads it, with the setting pointing at the test's service. Under Mono OnStartup stops at the
	// Manage button's WPF image, so the test puts in place what OnStartup would have made after it: the splash form
	// and the ExternalCommands folder.
	public sealed class AddIn
	{
		static AddIn()
		{
			// The redirect builder goes where the command loader looks for it, the update extractor where OnShutdown does
			string builder = Path.Combine(Bundle, "Contents", "Win64", "RENRINIXRedirectBuilder"), output = Path.GetDirectoryName(typeof(AddIn).Assembly.Location);
			Directory.CreateDirectory(builder);
			File.Copy(Path.Combine(output, "RENRINIXRedirectBuilder.exe"), Path.Combine(builder, "RENRINIXRedirectBuilder.exe"), true);
			File.Copy(Path.Combine(output, "RENRINIXUpdateExtractor.exe"), Path.Combine(Bundle, "RENRINIXUpdateExtractor.exe"), true);
		}

		public static string Bundle => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", "ApplicationPlugins", "EVSABEX.bundle");

		public CMSPlugin Plugin { get; } = new CMSPlugin();
		public Application Revit { get; }
		public UIControlledApplication UIApp { get; }
		public StartupSplashForm Splash { get; } = new StartupSplashForm();
		public string DataRoot => Path.Combine(Revit.CurrentUserAddinsLocation, "EVSABEXPlugin");

		public AddIn(TestLicensingService service)
		{
			string addins = Path.Combine(Path.GetTempPath(), "TorraTia.Tests", Guid.NewGuid().ToString());
			Revit = new Application { CurrentUserAddinsLocation = addins, VersionName = "Autodesk Revit 2024", VersionNumber = "2024", VersionBuild = "24.0" };
			UIApp = new UIControlledApplication(new ControlledApplication(addins));
			Environment.SetEnvironmentVariable("LICENSING_SERVICE_ENDPOINT", service.Address);
			Plugin.OnStartup(UIApp);
			typeof(CMSPlugin).GetField("splashForm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Plugin, Splash);
			Directory.CreateDirectory(Path.Combine(DataRoot, "ExternalCommands"));
		}

		public string SplashStatus => Find(Splash, "statusLabel").Text;

		// Raises ApplicationInitialized, as Revit does, with the login forms and message boxes answered in turn
		public ModalAnswers Initialize(params Action<Form>[] answers)
		{
			using (ModalAnswers modal = new ModalAnswers(answers))
			{
				UIApp.ControlledApplication.RaiseApplicationInitialized(Revit);
				return modal;
			}
		}

		// Logs in with the given user, the service answering success with the products
		public static AddIn LoggedIn(TestLicensingService service, Guid token, params ProductInformation[] products)
		{
			service.Session = request => new SessionResponse2 { Status = SessionResponse2.SessionStatus.Success, Token = token, AvailableProducts = products };
			AddIn addIn = new AddIn(service);
			addIn.Initialize(LogIn("ann", "secret"));
			return addIn;
		}

		public static Action<Form> LogIn(string username, string password) => form =>
		{
			Find(form, "usernameTextBox").Text = username;
			Find(form, "passwordTextBox").Text = password;
			form.DialogResult = DialogResult.OK;
		};

		public static Control Find(Control form, string name) => form.Controls.Find(name, true).Single();
	}

	// Answers the modal forms and message boxes that come up on this thread while it lives, each with the next answer
	// (closing it when none is left), and keeps their captions.
	public sealed class ModalAnswers : IDisposable
	{
		readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
		readonly Queue<Action<Form>> answers;
		readonly HashSet<Form> answered = new HashSet<Form>();
		Exception failure;

		public ModalAnswers(params Action<Form>[] answers)
		{
			this.answers = new Queue<Action<Form>>(answers);
			timer.Tick += (sender, e) =>
			{
				foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
				{
					if (!form.Modal || !form.Visible || !answered.Add(form))
						continue;
					Captions.Add(form.Text);
					try
					{
						(this.answers.Count > 0 ? this.answers.Dequeue() : f => f.Close())(form);
					}
					catch (Exception err)
					{
						failure = failure ?? err;
						form.Close();
					}
				}
			};
			timer.Start();
		}

		public List<string> Captions { get; } = new List<string>();

		public void Dispose()
		{
			timer.Dispose();
			if (failure != null)
				throw failure;
		}
	}
}
