// Stand-in for the game's servers: runs them on 127.0.0.1 until stdin closes or the process is stopped.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			var options = new ServerOptions();
			for(int i = 0; i + 1 < args.Length; i += 2)
			{
				switch(args[i])
				{
					case "--data": options.DataDir = args[i + 1]; break;
					case "--http-port": options.HttpPort = int.Parse(args[i + 1]); break;
					case "--https-port": options.HttpsPort = int.Parse(args[i + 1]); break;
					case "--lobby-port": options.LobbyPort = int.Parse(args[i + 1]); break;
					case "--battle-port": options.BattlePort = int.Parse(args[i + 1]); break;
					case "--time-scale": options.TimeScale = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
					default: Console.Error.WriteLine("usage: Server [--data DIR] [--http-port N] [--https-port N] [--lobby-port N] [--battle-port N] [--time-scale N]"); return 2;
				}
			}
			using(ServerHost.Start(options))
			{
				var stop = new ManualResetEventSlim();
				using(PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); }))
				using(PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); }))
				{
					stop.Wait();
				}
			}
			return 0;
		}
	}
}
