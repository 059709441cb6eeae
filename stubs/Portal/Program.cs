// Stand-in for the association's web portal, which cannot be reached here.
// Start: mono QuavoVoPortal.exe [port] [datadir]   (defaults: 8642, "data" beside the exe)
using System;
using System.IO;
using System.Threading;

namespace QuavoVoPortal
{
	class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? Int32.Parse(args[0]) : 8642;
			string dataDirectory = args.Length > 1 ? Path.GetFullPath(args[1])
				: Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

			PortalServer server = new PortalServer(port, dataDirectory);
			server.Start();
			Console.WriteLine("QuavoVo-Portal (Ersatz) auf http://127.0.0.1:" + port + "/ , Daten: " + dataDirectory);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
