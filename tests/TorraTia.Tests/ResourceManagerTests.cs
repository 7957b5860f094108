/*
 * Drives the resource manager and the add-in end to end against a fake licensing service that
 * serves files by request id. Each test builds an add-in from that service and starts its own
 * manager through Started. Started asserts that Ready goes from false to true around Startup, and
 * Dispose later shuts every started manager down. TestModule is this assembly loaded back as a
 * downloaded code module, and it reports what it received through AppDomain data slots. The
 * fixtures are static, so every test sees the same ids, products and bytes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RENRINIXCommon;
using RENRINIXCommon.Resources;
using TorraTia.QARCService;
using Xunit;

namespace TorraTia.Tests
{
	// A module written by others, as the add-in gets it: this assembly, downloaded as a product's CodeModule file. The
	// add-in loads a copy of it, whose statics are its own, so it tells the test what it got through the AppDomain.
	public class TestModule : IModule
	{
		public ModuleStartupResult Init(UIControlledApplication UIApp, IResourceManager resourceManager, ICommandLoader commandLoader)
		{
			AppDomain.CurrentDomain.SetData("ResourceManager", resourceManager);
			// RegisterAction returns a Guid key, and the test later calls the command back through
			// CommandLoader with that key. The availability delegate always answers true.
			AppDomain.CurrentDomain.SetData("Key", commandLoader.RegisterAction((ExternalCommandData data, ref string message, ElementSet elements) => { message = "module command"; return Result.Succeeded; }, (a, b) => true));
			// The Texture definition is cached to disk and to memory with the png extension. The
			// extension shapes the cache file name and the ephemeral file name asserted below. The
			// load behaviour records the reference it was given, so the test can check that
			// LoadResource dispatched to it.
			return new ModuleStartupResult
			{
				StartupResult = Result.Succeeded,
				ResourceDefinitions = new List<CMSResourceDefinition>
				{
					new CMSResourceDefinition { ResourceType = new CMSResourceType { ContentTypeName = "Texture", BehaviorType = ResourceBehaviorType.Texture }, CacheToDisk = true, CacheToMemory = true, FileExtension = "png" },
				},
				ResourceLoadBehaviors = new List<(ResourceBehaviorType, LoadResource)> { (ResourceBehaviorType.Texture, reference => { AppDomain.CurrentDomain.SetData("Loaded", reference); return Task.FromResult(Result.Succeeded); }) },
				Resources = new List<CMSContainer> { new CMSContainer { Name = "Module content", Elements = new ObservableCollection<CMSResource>() } },
			};
		}
	}

	public sealed class ResourceManagerTests : IDisposable
	{
		/// <summary>
		/// These values are static, so they are shared by every test in the class but fresh for
		/// each run.
		/// </summary>
		static readonly Guid token = Guid.NewGuid(), moduleId = Guid.NewGuid(), brickId = Guid.NewGuid(), wallId = Guid.NewGuid();
		/// <summary>
		/// Each icon is a single distinct byte, so an assertion can tell which one was picked.
		/// </summary>
		static readonly byte[] icon16 = { 16 }, icon32 = { 32 }, icon64 = { 64 }, brick = { 1, 2, 3 }, wall = { 4, 5 };
		/// <summary>
		/// Textures has four icons, two of them at resolution 16, and a file of type Unknown. It
		/// also has a support link that makes brick a support file of wall. Module has no icons,
		/// and Plain has one icon and no branding.
		/// </summary>
		static readonly ProductInformation[] products =
		{
			new ProductInformation
			{
				ProductName = "module", DisplayName = "Module", Icons = null, SupportFileLinks = new FileLinkInformation[0],
				ProductFiles = new[] { new FileInformation { FileType = "CodeModule", Path = "Modules\\TestModule", RequestId = moduleId } },
			},
			new ProductInformation
			{
				ProductName = "textures", DisplayName = "Textures", BrandThumbnails = true,
				Icons = new[] { new IconInformation { Resolution = 64, Data = icon64 }, new IconInformation { Resolution = 16, Data = icon16 }, new IconInformation { Resolution = 32, Data = icon32 }, new IconInformation { Resolution = 16, Data = icon64 } },
				ProductFiles = new[]
				{
					new FileInformation { FileType = "Texture", Path = "Textures\\brick", RequestId = brickId },
					new FileInformation { FileType = "Texture", Path = "Textures\\a\\wall", RequestId = wallId },
					new FileInformation { FileType = "Unknown", Path = "Textures\\readme", RequestId = Guid.NewGuid() },
				},
				SupportFileLinks = new[] { new FileLinkInformation { ParentFileId = wallId, SupportFileId = brickId } },
			},
			new ProductInformation
			{
				ProductName = "plain", DisplayName = "Plain", BrandThumbnails = false, Icons = new[] { new IconInformation { Resolution = 32, Data = icon32 } },
				ProductFiles = new FileInformation[0], SupportFileLinks = new FileLinkInformation[0],
			},
		};

		readonly TestLicensingService service = new TestLicensingService();
		/// <summary>
		/// Every manager started by a test is kept here so that Dispose can shut it down.
		/// </summary>
		readonly List<RENRINIXResourceManager> managers = new List<RENRINIXResourceManager>();
		readonly AddIn addIn;

		public ResourceManagerTests()
		{
			// The CodeModule file the service returns is this test assembly itself, so TestModule
			// is the module the add-in loads.
			service.Files[moduleId] = File.ReadAllBytes(typeof(TestModule).Assembly.Location);
			service.Files[brickId] = brick;
			service.Files[wallId] = wall;
			addIn = AddIn.LoggedIn(service, token);
		}

		public void Dispose()
		{
			managers.ForEach(m => m.Shutdown());
			// Closing the forms that are still open clears any message boxes a test left behind,
			// so they do not leak into the next test.
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				form.Close();
			service.Dispose();
		}

		RENRINIXResourceManager Started()
		{
			RENRINIXResourceManager manager = new RENRINIXResourceManager(addIn.Revit, addIn.Splash);
			managers.Add(manager);
			Assert.False(manager.Ready);
			manager.Startup(addIn.Revit, addIn.UIApp, products);
			Assert.True(manager.Ready);
			return manager;
		}

		/// <summary>
		/// Single throws when the path is missing from the manifest or appears twice.
		/// </summary>
		static CMSResource Element(IResourceManager manager, string path) => manager.Manifest.SelectMany(c => c.Elements).Single(e => e.Path == path);

		[Fact]
		public void StartupAssemblesOneContainerPerProductAndTheModulesContainersWithoutIconsOrWithTwoOfOneResolution()
		{
			IList<CMSContainer> manifest = Started().Manifest;

			// One container per product is expected in product order, with the display name as its
			// name, followed by the container the module returned.
			Assert.Equal(new[] { "Module", "Textures", "Plain", "Module content" }, manifest.Select(c => c.Name));
			Assert.Equal(new[] { "Modules\\TestModule" }, manifest[0].Elements.Select(e => e.Path));
			CMSContainer textures = manifest[1];
			// Wall is expected before brick, although the product lists brick first, so the
			// elements come out ordered by path. The Unknown file is expected to be left out.
			Assert.Equal(new[] { "Textures\\a\\wall", "Textures\\brick" }, textures.Elements.Select(e => e.Path));
			Assert.Same(textures.Elements[1], textures.Elements[0].SupportFiles.Single());
			// Icons are expected in ascending resolution, 16, 32 and 64. Of the two icons at 16,
			// the first listed (icon16) wins over the later icon64.
			Assert.Equal(new[] { icon16, icon32, icon64 }, new[] { textures.IconFile, textures.BrandingIcon, textures.BrandingIconLarge });
			// Module has no icons and Plain has only a 32 icon; both are expected to fall back to
			// the generic folder icon. Plain has branding off, so it is expected to get no
			// branding icon.
			Assert.Equal(new[] { Properties.Resources.Generic_Folder, Properties.Resources.Generic_Folder }, new[] { manifest[0].IconFile, manifest[2].IconFile });
			Assert.Null(manifest[2].BrandingIcon);
		}

		[Fact]
		public void ModulesAreDownloadedLoadedAndInitialisedAndTheirCommandsAndBehavioursReached()
		{
			RENRINIXResourceManager manager = Started();
			string message = "";

			// The module download is expected to carry the session token.
			Assert.Contains(service.Sent<FileRequest>(), r => r.File == moduleId && r.Token == token);
			Assert.Same(manager, AppDomain.CurrentDomain.GetData("ResourceManager"));
			Guid key = (Guid)AppDomain.CurrentDomain.GetData("Key");
			// The registered delegate lives in the module's copy of the assembly, but it is still
			// reached through the static CommandLoader of this one by its key.
			Assert.Equal(Result.Succeeded, CommandLoader.CallRegisteredAction(key, new ExternalCommandData(), ref message, new ElementSet()));
			Assert.Equal("module command", message);
			Assert.True(CommandLoader.CallRegisteredAvailability(key, new UIApplication(), new CategorySet()));
			Assert.Equal(Result.Succeeded, manager.LoadResource(Element(manager, "Textures\\brick")).Result);
			Assert.Same(Element(manager, "Textures\\brick"), AppDomain.CurrentDomain.GetData("Loaded"));
			// No load behaviour was registered for the CodeModule type, so loading that element is
			// expected to fail.
			Assert.Equal(Result.Failed, manager.LoadResource(Element(manager, "Modules\\TestModule")).Result);
		}

		[Fact]
		public void ASecondGetComesFromMemory()
		{
			RENRINIXResourceManager manager = Started();
			// The count is taken after Startup, because Startup itself already downloaded the
			// module.
			int downloads = service.Downloads;

			Assert.Equal(brick, manager.GetResourceAsync(Element(manager, "Textures\\brick")).Result);
			Assert.Equal(brick, manager.GetResourceAsync(Element(manager, "Textures\\brick")).Result);
			// Only one more download is expected across the two gets; the second get is answered
			// from memory.
			Assert.Equal(downloads + 1, service.Downloads);
		}

		[Fact]
		public void ADiskCachedResourceIsWrittenBackAndReadFromDiskByANewManagerWhileARefusedOneGivesNull()
		{
			RENRINIXResourceManager first = Started();
			Assert.Equal(brick, first.GetResourceAsync(Element(first, "Textures\\brick")).Result);
			// The expected cache path is the data root, then the content type name, then the
			// request id with the png extension. The file is written in the background, so the
			// test polls for up to 50 × 100 ms = 5 s.
			string cached = Path.Combine(addIn.DataRoot, "Texture", brickId + ".png");
			for (int i = 0; i < 50 && !File.Exists(cached); i++)
				Thread.Sleep(100);
			Assert.Equal(brick, File.ReadAllBytes(cached));

			// With both files gone from the service, the second manager can get brick only from
			// the disk cache. Wall was never fetched by the first manager, so it is expected to
			// come back as null.
			service.Files.TryRemove(brickId, out _);
			service.Files.TryRemove(wallId, out _);
			RENRINIXResourceManager second = Started();
			Assert.Equal(brick, second.GetResourceAsync(Element(second, "Textures\\brick")).Result);
			Assert.Null(second.GetResourceAsync(Element(second, "Textures\\a\\wall")).Result);
		}

		[Fact]
		public void AnEphemeralFileIsNamedAfterTheResourceAndDeletedOnDispose()
		{
			RENRINIXResourceManager manager = Started();
			IEphemeralFile file = manager.GetEphemeralAsync(Element(manager, "Textures\\a\\wall")).Result;

			// The ephemeral name is taken from the last segment of the path plus the extension, so
			// Textures\a\wall becomes wall.png.
			string path = Path.Combine(addIn.DataRoot, "Ephemeral", "wall.png");

			Assert.Equal(wall, File.ReadAllBytes(path));
			file.Dispose();
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void UsageIsSentWithUsageDataOnly()
		{
			RENRINIXResourceManager manager = Started();
			// A null usage is expected to send nothing.
			manager.RecordUsage(Element(manager, "Textures\\brick"), null);
			Assert.Empty(service.Sent<UsageRequest>());

			manager.RecordUsage(Element(manager, "Textures\\brick"), new UsageData { DocumentName = "House.rvt", SheetName = "A101" });
			UsageRequest sent = service.Sent<UsageRequest>().Single();
			// The request is expected to carry the session token, the file's request id and both
			// usage fields.
			Assert.Equal(new object[] { token, brickId, "House.rvt", "A101" }, new object[] { sent.Token, sent.File, sent.DocumentName, sent.SheetName });
		}

		[Fact]
		public void ALoginWithProductsStartsTheManagerAndOnShutdownStopsItClosesTheSessionAndCleansTheDataFolder()
		{
			// Logging in with products runs the plugin startup, which is expected to publish its
			// manager through the static CMSPlugin.ResourceManager.
			AddIn loggedIn = AddIn.LoggedIn(service, Guid.NewGuid(), products);
			RENRINIXResourceManager manager = CMSPlugin.ResourceManager;
			UIApplication withDocument = new UIApplication { ActiveUIDocument = new UIDocument() };

			// The manager has started; the materials folder check that follows names a Windows path (C:\\...), which
			// Mono's MONO_IOMAP does not map, so here the login ends on a Startup Error message, which the helper closes.
			Assert.True(manager.Ready);
			// The availability classes are expected to give the same answers as the static checks
			// in order: login without a document, document with and without one, full and none.
			Assert.Equal(new[] { true, true, false, true, false },
				new[] { new LoginAvailability().IsCommandAvailable(new UIApplication(), null), new DocumentAvailability().IsCommandAvailable(withDocument, null),
					new DocumentAvailability().IsCommandAvailable(new UIApplication(), null), new FullAvailability().IsCommandAvailable(null, null), new NoAvailability().IsCommandAvailable(null, null) });
			// Fetching an ephemeral file creates the Ephemeral folder, which shutdown is then
			// expected to remove.
			manager.GetEphemeralAsync(Element(manager, "Textures\\a\\wall")).Wait();
			Assert.True(Directory.Exists(Path.Combine(loggedIn.DataRoot, "Ephemeral")));

			Assert.Equal(Result.Succeeded, loggedIn.Plugin.OnShutdown(loggedIn.UIApp));
			Assert.False(manager.Ready);
			Assert.Equal(CMSPlugin.ServiceToken, service.Sent<SessionCloseRequest>().Single().Token);
			Assert.False(Directory.Exists(Path.Combine(loggedIn.DataRoot, "Ephemeral")));
			Assert.False(Directory.Exists(Path.Combine(loggedIn.DataRoot, "ExternalCommands")));
		}

		[Fact]
		public void AnUpdateAnsweredYesIsDownloadedAndExtractedIntoTheBundleAtShutdownWhileOneAnsweredNoIsNotDownloaded()
		{
			Guid packageId = Guid.NewGuid();
			string package = Path.Combine(AddIn.Bundle, "UpdatePackage.zip"), folder = Path.Combine(AddIn.Bundle, "UpdateTest"), installed = Path.Combine(folder, "Readme.txt");
			using (MemoryStream zip = new MemoryStream())
			{
				// The archive is opened with leaveOpen set to true, so disposing it completes the
				// zip without closing the stream. The stream's bytes are read only after that,
				// when the archive is whole.
				using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
				using (StreamWriter writer = new StreamWriter(archive.CreateEntry("UpdateTest/Readme.txt").Open()))
					writer.Write("updated");
				service.Files[packageId] = zip.ToArray();
			}
			// The session response points the plugin update at the service's own file store,
			// addressed by the package id.
			service.Session = request => new SessionResponse2 { Status = SessionResponse2.SessionStatus.Success, Token = token, AvailableProducts = products, PluginUpdateSas = service.FilesAddress + packageId };
			try
			{
				AddIn declined = new AddIn(service);
				// Answering No to the update prompt is expected to leave the package undownloaded,
				// even after shutdown.
				Assert.Contains("Update Available", declined.Initialize(AddIn.LogIn("ann", "secret"), box => box.DialogResult = DialogResult.No).Captions);
				Assert.Equal(Result.Succeeded, declined.Plugin.OnShutdown(declined.UIApp));
				Assert.False(File.Exists(package));

				Directory.CreateDirectory(folder);
				// Writing the old file first shows that extraction overwrites existing bundle
				// content.
				File.WriteAllText(installed, "old");
				AddIn accepted = new AddIn(service);
				accepted.Initialize(AddIn.LogIn("ann", "secret"), box => box.DialogResult = DialogResult.Yes);
				// Answering Yes is expected to download the package into the bundle at login, but
				// it is extracted only at shutdown.
				Assert.Equal(service.Files[packageId], File.ReadAllBytes(package));
				Assert.Equal(Result.Succeeded, accepted.Plugin.OnShutdown(accepted.UIApp));

				// The extractor runs as a process of its own and deletes the package when it is done
				for (int i = 0; i < 100 && File.Exists(package); i++)
					Thread.Sleep(100);
				// The extractor is given up to 100 × 100 ms = 10 s to finish and delete the
				// package.
				Assert.False(File.Exists(package));
				Assert.Equal("updated", File.ReadAllText(installed));
			}
			finally
			{
				// The package and the extracted folder sit in the shared bundle, so they are
				// removed even when an assertion fails.
				File.Delete(package);
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}
	}
}
