using Autodesk.Revit.UI;
using RENRINIXCommon.Resources;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace RENRINIXCommon
{
    /// <summary>
    /// The resource manager retrieves resources and organizes them in a way
    /// that the rest of the program can use. It has two jobs:
    ///     1.) Get a list of "containers" of resources, grouped by the
    /// CMSPayloadName property. This manifest contains information about
    /// the resources available, and their behaviors once retrived. (Ie,
    /// what kind of object are they - a Revit type, a texture, etc)
    /// 
    ///     2.) Get the attached content that the manifest points to.
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>
        /// Gates command availability: CommandAvailabilities.Document and Login return false while
        /// this is false.
        /// </summary>
        bool Ready { get; }

        Guid SessionToken { get; }

        IList<CMSContainer> Manifest { get; }

        /// <summary>
        /// Attempts to retrive the item indicated by the content management structure.
        /// </summary>
        /// <param name="reference">The CMS object that identifies the file on the 
        /// server that needs to be accessed.</param>
        /// <returns>The raw bytes of the resource.</returns>
        Task<byte[]> GetResourceAsync(CMSResource reference, DownloadProgressChangedEventHandler downloadProgress = null, UsageData usage = null);

        /// <summary>
        /// Same lookup as GetResourceAsync, but the content comes back as a file. Dispose the
        /// result to delete it.
        /// </summary>
        Task<IEphemeralFile> GetEphemeralAsync(CMSResource reference, DownloadProgressChangedEventHandler downloadProgress = null, UsageData usage = null);

        /// <summary>
        /// usage is optional and defaults to null. RecordResourceUsage delegates receive it
        /// alongside the resource Guid.
        /// </summary>
        void RecordUsage(CMSResource reference, UsageData usage = null);

        /// <summary>
        /// Forces the resource to load into the proper category in Revit
        /// </summary>
        Task<Result> LoadResource(CMSResource reference);
    }
}
