// Stand-in for the game's battle server: takes the battle connection and authentication; the battle itself follows.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed partial class BattleServer
	{
		readonly ServerHost host;
		readonly List<PacketChannel> channels = new List<PacketChannel>();

		public BattleServer(ServerHost host) { this.host = host; }

		public async Task Serve(PacketChannel channel)
		{
			lock(this.channels) { this.channels.Add(channel); }
			try
			{
				Frame frame;
				while((frame = await channel.ReadAsync()) != null)
				{
					this.host.Log("[Battle] " + frame.Id + ": not answered");
				}
			}
			finally
			{
				lock(this.channels) { this.channels.Remove(channel); }
			}
		}

		public void CloseAll()
		{
			lock(this.channels) { foreach(PacketChannel c in this.channels) { c.Close(); } }
		}
	}
}
