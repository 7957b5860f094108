/*
 * Checks two static entry points of the shared library. The WCF binding helper is expected to
 * choose a binding type and a security mode from the scheme of the address it is given. The
 * command availability checks are expected to depend on a resource manager registered beforehand
 * and on whether Revit has an active document. InitResourceManager must run before any
 * availability check, because the checks read that manager's readiness.
 */
using System.ServiceModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RENRINIXCommon;
using Xunit;

namespace TorraTia.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void InitialiseWCFBindingBuildsTheBindingOfEachScheme()
		{
			// Each address is passed by ref, so the helper may rewrite it, but the test looks only
			// at the returned binding. Plain http expects no security, https expects transport
			// security and net.pipe expects a named pipe binding. An unsupported scheme such as
			// ftp is expected to give null rather than throw.
			string http = "http://127.0.0.1/Service.svc", https = "https://127.0.0.1/Service.svc", pipe = "net.pipe://localhost/Service", ftp = "ftp://127.0.0.1/Service";
			Assert.Equal(BasicHttpSecurityMode.None, Assert.IsType<BasicHttpBinding>(WCFBinderHelper.InitialiseWCFBinding(ref http)).Security.Mode);
			Assert.Equal(BasicHttpSecurityMode.Transport, Assert.IsType<BasicHttpBinding>(WCFBinderHelper.InitialiseWCFBinding(ref https)).Security.Mode);
			Assert.IsType<NetNamedPipeBinding>(WCFBinderHelper.InitialiseWCFBinding(ref pipe));
			Assert.Null(WCFBinderHelper.InitialiseWCFBinding(ref ftp));
		}

		[Fact]
		public void CommandAvailabilitiesFollowTheResourceManagerAndTheDocument()
		{
			TestResourceManager resourceManager = new TestResourceManager();
			// Registering the manager comes first. While IsReady is still false, both Login and
			// Document are expected to refuse, even with a document open.
			CommandAvailabilities.InitResourceManager(resourceManager);
			UIApplication withDocument = new UIApplication { ActiveUIDocument = new UIDocument() };

			Assert.False(CommandAvailabilities.Login(withDocument, new CategorySet()));
			Assert.False(CommandAvailabilities.Document(withDocument, new CategorySet()));
			// Once the manager is ready, Login needs no document but Document still needs
			// ActiveUIDocument. Full and None are expected to ignore their arguments, which is why
			// null is passed to them.
			resourceManager.IsReady = true;
			Assert.True(CommandAvailabilities.Login(new UIApplication(), new CategorySet()));
			Assert.True(CommandAvailabilities.Document(withDocument, new CategorySet()));
			Assert.False(CommandAvailabilities.Document(new UIApplication(), new CategorySet()));
			Assert.True(CommandAvailabilities.Full(null, null));
			Assert.False(CommandAvailabilities.None(null, null));
		}

		// The add-in and the modules hand the library their resource manager; this one only tells whether it is ready.
		class TestResourceManager : IResourceManager
		{
			/// <summary>
			/// Only this flag varies. The other members give an empty token, null or nothing, so
			/// that the interface is satisfied.
			/// </summary>
			public bool IsReady;
			public bool Ready => IsReady;
			public System.Guid SessionToken => System.Guid.Empty;
			public System.Collections.Generic.IList<RENRINIXCommon.Resources.CMSContainer> Manifest => null;
			public System.Threading.Tasks.Task<byte[]> GetResourceAsync(RENRINIXCommon.Resources.CMSResource reference, System.Net.DownloadProgressChangedEventHandler downloadProgress = null, UsageData usage = null) => null;
			public System.Threading.Tasks.Task<IEphemeralFile> GetEphemeralAsync(RENRINIXCommon.Resources.CMSResource reference, System.Net.DownloadProgressChangedEventHandler downloadProgress = null, UsageData usage = null) => null;
			public void RecordUsage(RENRINIXCommon.Resources.CMSResource reference, UsageData usage = null) { }
			public System.Threading.Tasks.Task<Result> LoadResource(RENRINIXCommon.Resources.CMSResource reference) => null;
		}
	}
}
