// Stand-in for the game's servers: starts the resource and web server, the lobby server and the battle server on 127.0.0.1.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed class ServerOptions
	{
		public string DataDir = "data";
		public int HttpPort = 8080;
		public int HttpsPort = 8443;
		public int LobbyPort = 31001;
		public int BattlePort = 31002;
		/// <summary>Answer the web API's maintenance check with "in maintenance".</summary>
		public bool WebMaintenance;
		/// <summary>How much faster than real time the servers' waits run (BattleServer.TimeScale).</summary>
		public double TimeScale = 1;
		public Action<string> Log = Console.WriteLine;
	}

	public sealed class ServerHost : IDisposable
	{
		public ServerOptions Options { get; private set; }
		public Store Store { get; private set; }
		public int HttpPort { get; private set; }
		public int HttpsPort { get; private set; }
		public int LobbyPort { get; private set; }
		public int BattlePort { get; private set; }
		/// <summary>The value for ZENVITEC.Environment.Path.resourceServerAddress.</summary>
		public string ResourceServerAddress { get { return "127.0.0.1:" + this.HttpPort + "/assets"; } }

		Http http;
		readonly ManualResetEventSlim portsKnown = new ManualResetEventSlim();
		TcpListener lobbyListener;
		TcpListener battleListener;
		public LobbyServer Lobby { get; private set; }
		public BattleServer Battle { get; private set; }

		/// <summary>Starts every server; a port of 0 takes a free one.</summary>
		public static ServerHost Start(ServerOptions options)
		{
			var host = new ServerHost { Options = options };
			host.Store = new Store(options.DataDir);
			host.lobbyListener = Listen(options.LobbyPort);
			host.battleListener = Listen(options.BattlePort);
			host.LobbyPort = ((IPEndPoint)host.lobbyListener.LocalEndpoint).Port;
			host.BattlePort = ((IPEndPoint)host.battleListener.LocalEndpoint).Port;
			host.http = Http.Start(host, options.HttpPort, options.HttpsPort);
			host.HttpPort = host.http.HttpPort;
			host.HttpsPort = host.http.HttpsPort;
			host.portsKnown.Set();
			host.Lobby = new LobbyServer(host);
			host.Battle = new BattleServer(host);
			host.Accept(host.lobbyListener, host.Lobby.Serve);
			host.Accept(host.battleListener, host.Battle.Serve);
			host.Log("[Server] resources http://" + host.ResourceServerAddress + ", web https://127.0.0.1:" + host.HttpsPort + "/web/, lobby 127.0.0.1:" + host.LobbyPort + ", battle 127.0.0.1:" + host.BattlePort);
			return host;
		}

		static TcpListener Listen(int port)
		{
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			return listener;
		}

		void Accept(TcpListener listener, Func<PacketChannel, Task> serve)
		{
			Task.Run(async () =>
			{
				while(true)
				{
					TcpClient client;
					try { client = await listener.AcceptTcpClientAsync(); }
					catch(Exception) { return; }
					client.NoDelay = true;
					var channel = new PacketChannel(client);
					_ = Task.Run(async () =>
					{
						try { await serve(channel); }
						catch(Exception e) { this.Log("[Server] connection ended: " + e.Message); }
						finally { channel.Close(); }
					});
				}
			});
		}

		public void Log(string line) { this.Options.Log?.Invoke(line); }

		/// <summary>
		/// What a served file holds, with the default ports of the addresses in data/ replaced by the ports in use.
		/// </summary>
		public string WithPorts(string text)
		{
			// A request may come in before Start has read the ports of the web server it started.
			this.portsKnown.Wait();
			return text.Replace("127.0.0.1:8080", "127.0.0.1:" + this.HttpPort)
				.Replace("127.0.0.1:8443", "127.0.0.1:" + this.HttpsPort)
				.Replace("\"port\":31001", "\"port\":" + this.LobbyPort)
				.Replace("\"port\": 31001", "\"port\": " + this.LobbyPort);
		}

		public void Dispose()
		{
			this.lobbyListener?.Stop();
			this.battleListener?.Stop();
			this.Lobby?.CloseAll();
			this.Battle?.CloseAll();
			this.http?.Stop();
		}
	}
}
