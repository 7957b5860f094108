using Autodesk.Revit.UI;
using RENRINIXCommon.Resources;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RENRINIXCommon
{
    /// <summary>
    /// Returned from IModule.Init. StartupResult reports success or failure; the lists describe
    /// what the module adds to the resource system.
    /// </summary>
    public class ModuleStartupResult
    {
        public Result StartupResult { get; set; }
        public IList<CMSResourceDefinition> ResourceDefinitions { get; set; }
        public IList<CMSContainer> Resources { get; set; }
        /// <summary>
        /// Pairs each behaviour type with the LoadResource delegate used for it. As a list, it does
        /// not stop the same behaviour type from appearing twice.
        /// </summary>
        public IList<(ResourceBehaviorType behavior, LoadResource loadOperation)> ResourceLoadBehaviors { get; set; }
    }
    /// <summary>
    /// Optional context for usage recording. Any property left unset stays null.
    /// </summary>
    public class UsageData
    {
        public string DocumentName { get; set; }
        public string SheetName { get; set; }
    }
}

namespace RENRINIXCommon.Resources
{
    /// <summary>
    /// A delegate encapsulating functions that access resources 
    /// </summary>
    /// <param name="Identifier">A globally unique Id used to identify the resource to be accessed.</param>
    /// <returns>Raw bytes of the downloaded resource.</returns>
    public delegate Task<byte[]> RetrieveResourceData(Guid Identifier, DownloadProgressChangedEventHandler downloadProgress = null);
    /// <summary>
    /// A delegate encapsulating functions that record resource usage metrics
    /// </summary>
    /// <param name="Identifier">A globally unique Id used to identify the resource to be accessed.</param>
    public delegate void RecordResourceUsage(Guid Identifier, UsageData usage);
    /// <summary>
    /// Same signature as IResourceManager.LoadResource, so a module's loader can be stored and
    /// invoked in its place.
    /// </summary>
    public delegate Task<Result> LoadResource(CMSResource reference);
    /// <summary>
    /// Defines a set of functions to be used to access resources and the types of resources 
    /// the complimentary library could return.
    /// </summary>
    public class CMSResourceDefinition
    {
        /// <summary>
        /// Links this definition to a content type name and behaviour.
        /// </summary>
        public CMSResourceType ResourceType { get; set; }
        /// <summary>
        /// Controls wether or not resources of this type would be preloaded
        /// on the startup of the Revit session. This helps prevent lag when
        /// functions that need this resource are called.
        /// </summary>
        public bool Precache { get; set; }
        /// <summary>
        /// Controls wether or not resources are saved to disk on retrieval.
        /// Setting this option to false disables the local cache that RENRINIX
        /// tools uses for this resource.
        /// </summary>
        public bool CacheToDisk { get; set; }
        /// <summary>
        /// Controls wether or not resources are cached into memory. If set, 
        /// local-memory cache is enabled for this resource. If CacheToDisk is
        /// set to false, the resources are lost when the Manager is removed.
        /// </summary>
        public bool CacheToMemory { get; set; }
        /// <summary>
        /// If this resource is cached to disk, this is the extension that the 
        /// local cache file will contain.
        /// </summary>
        public string FileExtension { get; set; }
        /// <summary>
        /// The function to be called to retrieve aspecifc type of resource
        /// from whatever source used by the resource library.
        /// </summary>
        public RetrieveResourceData ResourceRetrievalDelegate { get; set; }
        /// <summary>
        /// A function called to record the usage of specific resources when
        /// they are accessed through tools that use this Resource Library.
        /// </summary>
        public RecordResourceUsage ResourceUsageDelegate { get; set; }
    }

    public class CMSResourceType
    {
        public string ContentTypeName { get; set; }
        public ResourceBehaviorType BehaviorType { get; set; }
    }

    public class CMSContainer
    {
        public string Name { get; set; }
        /// <summary>
        /// ObservableCollection, so UI bound to a container sees elements as they are added or
        /// removed.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CMSResource> Elements { get; set; }
        public byte[] IconFile { get; set; }
        public byte[] BrandingIcon { get; set; }
        public byte[] BrandingIconLarge { get; set; }
    }

    public class CMSResource
    {
        /// <summary>
        /// If a system that uses the Resource Library and supports
        /// CacheToDisk is used to access a resource, this is the 
        /// unique Guid that idividually identifies that resource.
        /// 
        /// This identifier ties together the content, usage, and description
        /// metadata for resources in Quick Famiily Revit.
        /// </summary>
        public Guid RequestId { get; set; }
        public CMSResourceType FileType { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// Support files are themselves CMSResources and can carry their own SupportFiles, so
        /// nesting has no fixed depth.
        /// </summary>
        public List<CMSResource> SupportFiles { get; set; }
    }

    /// <summary>
    /// Members take implicit values 0 to 13 in declaration order. Inserting or reordering members
    /// changes the number of every later one if values are stored or sent as integers.
    /// </summary>
    public enum ResourceBehaviorType
    {
        Thumbnail,
        Preview,
        Texture,
        Document,
        UserFamily,
        SystemFamily,
        ViewInstance,
        DetailedViewInstance,
        LineStyle,
        Code,
        Auxiliary,
        Template,
        Keynotes,
        Icon
    }
}
