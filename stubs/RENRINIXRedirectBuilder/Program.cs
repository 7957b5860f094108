// Replacement for the redirect builder process, written from its one caller, RENRINIXCommandLoader, which starts it
// with the ExternalCommands folder as its argument: each "build" on standard input is answered with a new key (a
// GUID) on a line of standard output; "done" or the end of input ends it.
using System;

namespace RENRINIXRedirectBuilder
{
	static class Program
	{
		static void Main(string[] args)
		{
			string line;
			while ((line = Console.ReadLine()) != null && line != "done")
			{
				if (line == "build")
					Console.WriteLine(Guid.NewGuid());
			}
		}
	}
}
