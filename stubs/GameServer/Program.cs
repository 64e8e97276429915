// Stand-in for the game's server: runs it alone ("dotnet run --project stubs/GameServer [data.json]") until Ctrl+C.
using System;
using System.Threading;

namespace GameServer {
	static class Program {
		static void Main(string[] args) {
			using (var server = StandInServer.Start(args.Length > 0 ? args[0] : null)) {
				var stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
		}
	}
}
