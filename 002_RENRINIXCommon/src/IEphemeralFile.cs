using System;

namespace RENRINIXCommon
{
    /// <summary>
    /// An interface for a file that will be deleted when the
    /// state of execution left the 'using' statement, if it's used in
    /// one. 
    /// 
    /// If it is not used in a using statement, and fall out of scope, the
    /// file will be deleted automatically because it is an instance of
    /// an ephemeral Tempfile.
    /// </summary>
    public interface IEphemeralFile : IDisposable
    {
        /// <summary>
        /// Path of the backing file. It is meaningful only until Dispose removes the file.
        /// </summary>
        string FileLocation { get; }
    }
}
