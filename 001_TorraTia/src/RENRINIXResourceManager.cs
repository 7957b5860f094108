/*
 * Caches and serves plugin resources for a Revit add-in, and builds the manifest of product
 * content at startup. Startup loads code modules and registers the resource definitions and load
 * behaviors that successful modules return, then turns the entitled products into containers. A
 * request looks in the memory cache, then in a file under the add-in data folder, then calls the
 * definition's retrieval delegate, which by default gets an authorization from the service and
 * downloads the bytes. Two background threads share the memory cache: one precaches manifest items
 * and yields while other downloads run, and one writes downloaded bytes to disk from a queue.
 */
using RENRINIXCommon;
using RENRINIXCommon.Resources;
using TorraTia.Forms;
using TorraTia.QARCService;
using TorraTia.Properties;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using System.Net;
using System.IO;

namespace TorraTia
{
    /// <summary>
    /// Resource definitions, the manifest and both threads are only set up in Startup, so resources
    /// should not be requested before Ready is true.
    /// </summary>
    public class RENRINIXResourceManager : IResourceManager
    {
        /// <summary>
        /// Keyed by RequestId and used by both background threads and by callers at once; TryAdd
        /// keeps whichever bytes were stored first for an id.
        /// </summary>
        private ConcurrentDictionary<Guid, byte[]> cachedResources = new ConcurrentDictionary<Guid, byte[]>();
        /// <summary>
        /// Filled on the Startup thread, built-in code types first and then module types, and only
        /// read afterwards; Dictionary.Add throws if an equal key is registered twice.
        /// </summary>
        private Dictionary<CMSResourceType, CMSResourceDefinition> resourceDefinitions = new Dictionary<CMSResourceType, CMSResourceDefinition>();
        /// <summary>
        /// One load delegate per behavior type; the first module to register a behavior keeps it.
        /// </summary>
        private Dictionary<ResourceBehaviorType, LoadResource> resourceLoadDelegates = new Dictionary<ResourceBehaviorType, LoadResource>();
        private RENRINIXModuleManager moduleManager = new RENRINIXModuleManager();
        /// <summary>
        /// Set once by Shutdown and never reset, so both loops end after it fires.
        /// </summary>
        private ManualResetEvent shutdownEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set while at least one RetrieveResourceData call is in flight; the precache loop polls
        /// it to back off.
        /// </summary>
        private ManualResetEvent pauseEvent = new ManualResetEvent(false);
        /// <summary>
        /// Count of in-flight retrievals, changed only through Interlocked so that the last one to
        /// finish resets pauseEvent.
        /// </summary>
        private int activeDownloads = 0;
        private List<CMSResource> resourcesToPrecache = new List<CMSResource>();
        private Thread precacheThread;
        private Thread writebackThread;
        /// <summary>
        /// Used both as the poll timeout on pauseEvent and as the gap between precache downloads.
        /// </summary>
        private const Int32 precacheWaitTimeoutMilliseconds = 65;
        /// <summary>
        /// How long the precache loop sleeps, while still watching for shutdown, each time it finds
        /// a download in progress.
        /// </summary>
        private const Int32 precachePauseInterval = 30000;
        private string addinDataRoot;

        /// <summary>
        /// Holds resources whose bytes are already in cachedResources; the writeback thread looks
        /// the bytes up by RequestId rather than carrying them in the queue.
        /// </summary>
        private ConcurrentQueue<CMSResource> writebackQueue = new ConcurrentQueue<CMSResource>();
        /// <summary>
        /// A collection of CMSContainer which outlines each plugin module, associated resources and their CMS data.
        /// </summary>
        public IList<CMSContainer> Manifest { get; private set; }
        /// <summary>
        /// The root path for this plugin installation.
        /// </summary>
        public string AddinCodeRoot { get; private set; }

        private StartupSplashForm splashform = null;

        /// <summary>
        /// Only builds paths and creates the threads; nothing runs until Startup.
        /// </summary>
        internal RENRINIXResourceManager(Autodesk.Revit.ApplicationServices.Application revitApplication, StartupSplashForm splash)
        {
            splashform = splash;

            //Create the relevant paths
            addinDataRoot = revitApplication.CurrentUserAddinsLocation + "\\EVSABEXPlugin";
            // Installed code root, handed to the module manager; cached data goes under the
            // per-user addinDataRoot instead.
            AddinCodeRoot = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Autodesk\\ApplicationPlugins\\EVSABEX.bundle\\Contents\\Win64";

            // Background threads do not keep the process alive if Shutdown is never called.
            precacheThread = new Thread(new ThreadStart(PrecacheLoop)) { IsBackground = true };
            writebackThread = new Thread(new ThreadStart(WritebackLoop)) { IsBackground = true };

        }

        /// <summary>
        /// The order matters: modules must be initialised before their definitions are registered,
        /// definitions must exist before AssembleManifest maps file types, and the threads need
        /// both Manifest and definitions before they start.
        /// </summary>
        internal void Startup(Autodesk.Revit.ApplicationServices.Application revitApplication, Autodesk.Revit.UI.UIControlledApplication uIControlledApplication, ProductInformation[] availableProducts)
        {
            SessionToken = CMSPlugin.ServiceToken;

            this.splashform.UpdateProgress(0, "Loading Modules...");
            //Prepare the module manager
            IList<ModuleStartupResult> moduleResults = this.moduleManager.Init(uIControlledApplication, this, this.GetModules(availableProducts), splashform, AddinCodeRoot, addinDataRoot);

            // Registers module resource definitions and load behaviors, which AssembleManifest
            // then uses to recognise file types.
            this.ProcessModuleStartups(moduleResults);
            this.AssembleManifest(availableProducts, moduleResults);

            // PrecacheLoop reads Manifest right away, so it can only start after AssembleManifest
            // has assigned it.
            this.precacheThread.Start();
            this.writebackThread.Start();
            this.Ready = true;
        }

        /// <summary>
        /// Join can block until the precache thread finishes a download it is waiting on; the
        /// writeback thread notices the event within about one second.
        /// </summary>
        internal void Shutdown()
        {
            shutdownEvent.Set();
            this.precacheThread.Join();
            this.writebackThread.Join();
            this.Ready = false;
        }

        /// <summary>
        /// Runs in two phases: sort the manifest into disk loads and downloads, then read the disk
        /// files, then download one at a time and queue disk-cached results for writeback.
        /// </summary>
        private void PrecacheLoop()
        {
            //Determine the resources that should be precached and catalog which types need disk loading operations
            ConcurrentBag<CMSResource> resourcesPendingDownload = new ConcurrentBag<CMSResource>();
            ConcurrentBag<CMSResource> resourcesPendingDiskLoad = new ConcurrentBag<CMSResource>();
            // Items are classified in parallel, so results go into thread-safe bags.
            Parallel.ForEach(this.Manifest.SelectMany(i => i.Elements), item =>
            {
                CMSResourceDefinition ct = resourceDefinitions[item.FileType];

                if (ct.CacheToDisk)
                {
                    System.IO.FileInfo f = new System.IO.FileInfo(String.Format("{0}\\{1}\\{2}.{3}", this.addinDataRoot, ct.ResourceType.ContentTypeName, item.RequestId, ct.FileExtension));

                    // A disk-cached item whose file exists is read from disk unless already in
                    // memory; otherwise it is downloaded only if marked Precache. A file that
                    // exists and is already in memory, for a Precache type, lands in the download
                    // list and is then skipped there because it is cached.
                    if (f.Exists && !cachedResources.ContainsKey(item.RequestId))
                        resourcesPendingDiskLoad.Add(item);
                    else if (ct.Precache)
                        resourcesPendingDownload.Add(item);
                }
                else if (ct.CacheToMemory)
                {
                    // Memory-only types are never read from disk, only downloaded when marked
                    // Precache.
                    if (ct.Precache)
                        resourcesPendingDownload.Add(item);
                }
            });

            //Handle disk loading tasks first
            foreach (CMSResource resource in resourcesPendingDiskLoad)
            {
                CMSResourceDefinition ct = resourceDefinitions[resource.FileType];

                if (ct.CacheToDisk)
                {
                    String path = String.Format("{0}\\{1}\\{2}.{3}", this.addinDataRoot, ct.ResourceType.ContentTypeName, resource.RequestId, ct.FileExtension);
                    // TryAdd leaves an entry alone if a request already cached the same id in the
                    // meantime.
                    cachedResources.TryAdd(resource.RequestId, File.ReadAllBytes(path));
                }
            }

            //Handle Downloads
            foreach (CMSResource resource in resourcesPendingDownload)
            {
                //Pause downloading resource if requested
                while (pauseEvent.WaitOne(precacheWaitTimeoutMilliseconds))
                {
                    // WaitOne returns true while downloads are active, so the loop sleeps in
                    // 30-second steps until pauseEvent is reset, and exits at once if shutdown is
                    // signalled.
                    if (shutdownEvent.WaitOne(precachePauseInterval))
                        return;
                }

                //Download requested resources that are entitled
                //Queue writebacks for resources marked for file caching
                if (!cachedResources.ContainsKey(resource.RequestId))
                {
                    CMSResourceDefinition ct = resourceDefinitions[resource.FileType];
                    // Blocks this thread until the download ends; with the default delegate the
                    // download raises activeDownloads itself, so pauseEvent is set during it and
                    // reset when the count drops back to zero.
                    this.GetResourceAsync(resource).Wait();
                    // A failed download returns null and caches nothing, so only resources with
                    // bytes in memory are queued.
                    if (ct.CacheToDisk && cachedResources.ContainsKey(resource.RequestId))
                    {
                        this.writebackQueue.Enqueue(resource);
                    }
                }
                //Pause interval between individual download attempts
                if (shutdownEvent.WaitOne(precacheWaitTimeoutMilliseconds))
                    return;
            }
        }

        /// <summary>
        /// Wakes once a second and drains the queue; after shutdown is signalled it stops, and
        /// anything still queued is not written.
        /// </summary>
        private void WritebackLoop()
        {
            while (shutdownEvent.WaitOne(1000) == false)
            {
                while (writebackQueue.TryDequeue(out CMSResource wb))
                {
                    byte[] d;
                    //Shouldn't ever happen.  But if it does for some reason, skip task.
                    if (!cachedResources.TryGetValue(wb.RequestId, out d))
                        continue;

                    CMSResourceDefinition ct = resourceDefinitions[wb.FileType];
                    // Files are grouped by content type name, one folder per type under the data
                    // root.
                    String path = this.addinDataRoot + "\\" + ct.ResourceType.ContentTypeName;
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }

                    // The name RequestId.FileExtension matches the path PrecacheLoop and
                    // GetResourceAsync look for, so a written file is found on the next run.
                    System.IO.File.WriteAllBytes(String.Format("{0}\\{1}.{2}", path, wb.RequestId, ct.FileExtension), d);
                }
            }
        }

        /// <summary>
        /// Registers the two built-in code definitions and returns every CodeModule and CodeLibrary
        /// file of the entitled products for the module manager to load.
        /// </summary>
        private IList<CMSResource> GetModules(ProductInformation[] availableProducts)
        {
            List<CMSResource> modules = new List<CMSResource>();

            // CodeModule bytes stay in memory only, while CodeLibrary bytes are also written to
            // disk; neither type is precached.
            CMSResourceDefinition codeModuleDef = new CMSResourceDefinition
            {
                FileExtension = "dll",
                CacheToDisk = false,
                CacheToMemory = true,
                ResourceRetrievalDelegate = this.RetrieveResourceData,
                Precache = false,
                ResourceType = new CMSResourceType
                {
                    BehaviorType = ResourceBehaviorType.Code,
                    ContentTypeName = "CodeModule"
                }
            };
            CMSResourceDefinition codeLibDef = new CMSResourceDefinition
            {
                FileExtension = "dll",
                CacheToDisk = true,
                CacheToMemory = true,
                ResourceRetrievalDelegate = this.RetrieveResourceData,
                Precache = false,
                ResourceType = new CMSResourceType
                {
                    BehaviorType = ResourceBehaviorType.Code,
                    ContentTypeName = "CodeLibrary"
                }
            };
            resourceDefinitions.Add(codeModuleDef.ResourceType, codeModuleDef);
            resourceDefinitions.Add(codeLibDef.ResourceType, codeLibDef);

            //We can header straight to pulling the code and adding it to our collection.
            foreach (var product in availableProducts.Where(p => p.ProductFiles.Any(f => f.FileType == "CodeModule" || f.FileType == "CodeLibrary")))
            {
                this.splashform.AddEntitlementDisplay(product.Icon, product.ProductName);

                // File type strings are matched exactly; files of any other type are ignored at
                // this step.
                modules.AddRange(product.ProductFiles.Where(f => f.FileType == "CodeModule")
                    .Select(f => new CMSResource
                    {
                        FileType = codeModuleDef.ResourceType,
                        Path = f.Path,
                        RequestId = f.RequestId
                    }));

                modules.AddRange(product.ProductFiles.Where(f => f.FileType == "CodeLibrary")
                    .Select(f => new CMSResource
                    {
                        FileType = codeLibDef.ResourceType,
                        Path = f.Path,
                        RequestId = f.RequestId
                    }));
            }


            return modules;
        }

        /// <summary>
        /// Results from modules that did not succeed are skipped entirely, so their definitions and
        /// load behaviors are never registered.
        /// </summary>
        private void ProcessModuleStartups(IList<ModuleStartupResult> results)
        {
            //Handle results for resource management
            foreach (ModuleStartupResult res in results.Where(r => r.StartupResult == Result.Succeeded))
            {
                if (res.ResourceDefinitions != null && res.ResourceDefinitions.Any())
                {
                    foreach (var resourceDef in res.ResourceDefinitions)
                    {
                        // Definitions without delegates fall back to the service download and
                        // service usage recording.
                        if (resourceDef.ResourceRetrievalDelegate == null)
                        {
                            resourceDef.ResourceRetrievalDelegate = this.RetrieveResourceData;
                        }
                        if (resourceDef.ResourceUsageDelegate == null)
                        {
                            resourceDef.ResourceUsageDelegate = this.RecordResourceUsage;
                        }

                        resourceDefinitions.Add(resourceDef.ResourceType, resourceDef);
                    }
                }
                if (res.ResourceLoadBehaviors != null && res.ResourceLoadBehaviors.Any())
                {
                    foreach (var loadBehavior in res.ResourceLoadBehaviors)
                    {
                        // Later modules that register an existing behavior are ignored rather than
                        // replacing it.
                        if (!this.resourceLoadDelegates.ContainsKey(loadBehavior.behavior))
                        {
                            resourceLoadDelegates.Add(loadBehavior.behavior, loadBehavior.loadOperation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one container per entitled product, links support files to their parents, then
        /// appends containers that modules supplied themselves.
        /// </summary>
        private void AssembleManifest(ProductInformation[] availableProducts, IList<ModuleStartupResult> results)
        {
            splashform.UpdateProgress(0, "Assembling Content Manifest...");

            List<CMSContainer> containers = new List<CMSContainer>();

            // Maps file type strings to registered types; ToDictionary throws if two registered
            // types share a ContentTypeName.
            Dictionary<String, CMSResourceType> typeDefinitions = this.resourceDefinitions.Keys.ToDictionary(d => d.ContentTypeName);

            float filesDone = 0;
            // Progress counts files and links together: with products of 3 files plus 1 link and 2
            // files plus 0 links, the total is 6 and each step adds one sixth.
            float filesTotal = availableProducts.Sum(p => p.ProductFiles.Length + p.SupportFileLinks.Length);
            void UpdateProgressFraction()
            {
                splashform.UpdateProgress(filesDone / filesTotal);
            }

            //Handle Content
            foreach (var p in availableProducts)
            {
                Dictionary<Guid, CMSResource> lookup = new Dictionary<Guid, CMSResource>();

                splashform.AddEntitlementDisplay(p.Icon, p.ProductName);

                CMSContainer container = null;
                try
                {
                    // The 16 px icon is used if present, otherwise a generic folder image; the 32
                    // and 64 px branding icons are only set when BrandThumbnails is true.
                    container = new CMSContainer()
                    {
                        Name = p.DisplayName,
                        IconFile = p.Icons?.FirstOrDefault(ic => ic.Resolution == 16)?.Data ?? Resources.Generic_Folder,
                        BrandingIcon = (p.BrandThumbnails == true) ? p.Icons?.FirstOrDefault(ic => ic.Resolution == 32)?.Data : null,
                        BrandingIconLarge = (p.BrandThumbnails == true) ? p.Icons?.FirstOrDefault(ic => ic.Resolution == 64)?.Data : null,
                        Elements = new ObservableCollection<CMSResource>(),
                    };

                    foreach (FileInformation pf in p.ProductFiles.OrderBy(f => f.Path))
                    {
                        // Files whose type has no registered definition are left out but still
                        // counted toward progress.
                        if (typeDefinitions.ContainsKey(pf.FileType))
                        {
                            CMSResource res = new CMSResource()
                            {
                                FileType = typeDefinitions[pf.FileType],
                                Path = pf.Path,
                                RequestId = pf.RequestId,
                                SupportFiles = new List<CMSResource>()
                            };
                            container.Elements.Add(res);
                            // Only the first resource with a given RequestId is used when
                            // resolving support links.
                            if (!lookup.ContainsKey(pf.RequestId))
                                lookup.Add(pf.RequestId, res);
                        }
                        filesDone++;
                        UpdateProgressFraction();
                    }
                }
                catch { }

                //Process support relationships
                foreach (FileLinkInformation link in p.SupportFileLinks)
                {
                    try
                    {
                        // A link is only made when both ends belong to this same product's lookup.
                        if (lookup.ContainsKey(link.ParentFileId) && lookup.ContainsKey(link.SupportFileId))
                        {
                            lookup[link.ParentFileId].SupportFiles.Add(lookup[link.SupportFileId]);
                        }
                    }
                    catch { }

                    filesDone++;
                    UpdateProgressFraction();
                }

                containers.Add(container);
            }

            //Handle non-entitled product resources
            foreach (var resultBatch in results.Where(r => r.StartupResult == Result.Succeeded).Where(r => r.Resources != null && r.Resources.Any())
                    .Select(r => r.Resources))
            {
                containers.AddRange(resultBatch);
            }

            this.Manifest = containers;
        }

        public Guid SessionToken { get; private set; }

        public bool Ready { get; private set; }

        /// <summary>
        /// The counter is raised and pauseEvent set before the try, so the finally block always
        /// pairs with them; the result is null when the service does not authorize the download or
        /// any step throws.
        /// </summary>
        private async Task<byte[]> RetrieveResourceData(Guid Identifier, DownloadProgressChangedEventHandler downloadProgress = null)
        {
            Interlocked.Increment(ref activeDownloads);
            pauseEvent.Set();

            FileRequest req = new FileRequest
            {
                File = Identifier,
                Token = CMSPlugin.ServiceToken
            };

            try
            {
                MultibandFileResponse resp = CMSPlugin.ServiceClient.GetFileMultiband(req);
                if (resp.Status == FileRequestStatus.AuthorizedForDownload)
                {
                    byte[] resBytes = null;
                    using (WebClient client = new WebClient())
                    {
                        if (downloadProgress != null)
                        {
                            // The progress handler is attached to this client only, so it reports
                            // on this one download.
                            client.DownloadProgressChanged += downloadProgress;
                        }
                        resBytes = await client.DownloadDataTaskAsync(new Uri(resp.DownloadUri));
                    }
                    return resBytes;
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // Only the last download to finish resets pauseEvent, letting the precache loop
                // resume.
                if (Interlocked.Decrement(ref activeDownloads) == 0)
                    pauseEvent.Reset();
            }
            return null;
        }
        /// <summary>
        /// Sends one usage record to the service; null document or sheet names are sent as empty
        /// strings, and any failure is swallowed.
        /// </summary>
        public void RecordResourceUsage(Guid Identifier, UsageData usage)
        {
            try
            {
                UsageRequest req = new UsageRequest
                {
                    Token = CMSPlugin.ServiceToken,
                    File = Identifier,
                    DocumentName = usage.DocumentName ?? "",
                    SheetName = usage.SheetName ?? ""
                };

                CMSPlugin.ServiceClient.RecordUse(req);
            }
            catch
            {
            }

        }
        /// <summary>
        /// Serves from memory, then disk, then the retrieval delegate, according to the
        /// definition's cache flags. Memory and disk hits return early, so usage is only recorded
        /// on the download paths.
        /// </summary>
        public async Task<byte[]> GetResourceAsync(CMSResource reference, DownloadProgressChangedEventHandler downloadProgress = null, UsageData usage = null)
        {
            CMSResourceDefinition definition = resourceDefinitions[reference.FileType];
            byte[] data = null;
            if (definition.CacheToMemory)
            {
                //First try memory cache
                if (cachedResources.TryGetValue(reference.RequestId, out data))
                {
                    return data;
                }

                if (definition.CacheToDisk)
                {
                    String path = String.Format("{0}\\{1}\\{2}.{3}", this.addinDataRoot, definition.ResourceType.ContentTypeName, reference.RequestId, definition.FileExtension);
                    // Reading from disk also fills the memory cache, so later calls for this id
                    // hit memory.
                    if (System.IO.File.Exists(path))
                    {
                        using (System.IO.FileStream sr = new System.IO.FileStream(path, FileMode.Open, FileAccess.Read))
                        {
                            //Populate from AppData folder
                            data = new byte[sr.Length];
                            await sr.ReadAsync(data, 0, (Int32)sr.Length);
                        }
                        this.cachedResources.TryAdd(reference.RequestId, data);
                        return data;
                    }
                    else
                    {
                        //Hit the service to get results
                        data = await definition.ResourceRetrievalDelegate(reference.RequestId, downloadProgress);
                        // Only the call whose TryAdd wins queues a writeback, so two concurrent
                        // downloads of the same id write it once.
                        if (data != null && this.cachedResources.TryAdd(reference.RequestId, data))
                        {
                            writebackQueue.Enqueue(reference);
                        }
                    }
                }
                else
                {
                    //Hit the service to get results
                    data = await definition.ResourceRetrievalDelegate(reference.RequestId, downloadProgress);
                    if (data != null)
                    {
                        // Memory-only types are cached but never queued for disk.
                        this.cachedResources.TryAdd(reference.RequestId, data);
                    }

                }
            }
            else
            {
                //Hit the service to get results
                data = await definition.ResourceRetrievalDelegate(reference.RequestId, downloadProgress);
            }

            this.RecordUsage(reference, usage);

            return data;
        }
        /// <summary>
        /// Writes the resource to the Ephemeral folder and returns a reference to that file, or
        /// null if there were no bytes or writing failed.
        /// </summary>
        public async Task<IEphemeralFile> GetEphemeralAsync(CMSResource reference, DownloadProgressChangedEventHandler downloadProgress = null, UsageData usage = null)
        {
            var resBytes = await GetResourceAsync(reference, downloadProgress, usage);
            if (resBytes != null)
            {
                try
                {
                    String joinedPath = addinDataRoot + "\\Ephemeral";
                    if (!Directory.Exists(joinedPath))
                    {
                        Directory.CreateDirectory(joinedPath);
                    }

                    // The name is the last segment of Path plus the type's extension: Path
                    // "Lib\Core" with extension "dll" gives "...\Ephemeral\Core.dll"; File.Create
                    // overwrites an existing file of that name.
                    String filePath = joinedPath + "\\" + reference.Path.Split('\\').Last() + "." + resourceDefinitions[reference.FileType].FileExtension;

                    using (System.IO.Stream s = File.Create(filePath))
                    {
                        await s.WriteAsync(resBytes, 0, resBytes.Length);
                    }

                    return new RENRINIXEphemeralFileRef() { FileLocation = filePath };
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }
        public void RecordUsage(CMSResource reference, UsageData usage)
        {
            //Ephemeral files send their own updated usage, so don't record it here
            if (usage != null)
            {
                // Uses the definition's usage delegate, which defaults to RecordResourceUsage when
                // a module registered none.
                this.resourceDefinitions[reference.FileType].ResourceUsageDelegate(reference.RequestId, usage);
            }
        }
        /// <summary>
        /// Sends the resource to the load delegate for its behavior type, or returns Failed when no
        /// module registered one.
        /// </summary>
        public async Task<Result> LoadResource(CMSResource reference)
        {
            if (resourceLoadDelegates.ContainsKey(reference.FileType.BehaviorType))
            {
                return await resourceLoadDelegates[reference.FileType.BehaviorType](reference);
            }
            return Result.Failed;
        }
    }
}
