// Stand-in for the game's server: runs it alone ("dotnet run --project stubs/GameServer") until Ctrl+C.
using System.Threading;

namespace GameServer {
	static class Program {
		static void Main() {
			StandInServer.Start();
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
