// Replacement for the update extractor, written from its one caller, CMSPlugin.OnShutdown, which starts it with the
// bundle folder as its working directory once the login has downloaded UpdatePackage.zip there: it extracts the
// package into its working directory, overwriting the files that stand, and deletes the package.
using System.IO;
using System.IO.Compression;

namespace RENRINIXUpdateExtractor
{
	static class Program
	{
		const string Package = "UpdatePackage.zip";

		static void Main(string[] args)
		{
			string root = Directory.GetCurrentDirectory();
			using (ZipArchive archive = ZipFile.OpenRead(Package))
			{
				foreach (ZipArchiveEntry entry in archive.Entries)
				{
					// A folder's entry has no name: its folder is made, as a file's is
					string path = Path.GetFullPath(Path.Combine(root, entry.FullName));
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					if (entry.Name.Length > 0)
						entry.ExtractToFile(path, true);
				}
			}
			File.Delete(Package);
		}
	}
}
