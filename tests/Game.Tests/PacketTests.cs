using System;
using System.IO;
using System.Text;
using GameServer;
using IO;
using Packet;
using Xunit;
using ZENVITEC;

namespace Game.Tests
{
	// Packet bodies (IO.BinaryStreamWriter/Reader, the nested PacketObject structs) and the wire framing with its
	// encryption (Packet.CryptService, read back by ZENVITEC.ExchangePacket).
	public class PacketTests
	{
		// A nested struct on the wire: an int16 body length, then the body.
		static void WriteBlock(Stream stream, Action<MemoryStream> body)
		{
			var block = new MemoryStream();
			body(block);
			BinaryStreamWriter.Write(stream, (short)block.Length);
			block.WriteTo(stream);
		}

		static void WriteMember(Stream stream, uint code, string name, int trophy, int unitMasterNo)
		{
			WriteBlock(stream, member =>
			{
				BinaryStreamWriter.Write(member, code);
				BinaryStreamWriter.Write(member, name, Encoding.UTF8);
				BinaryStreamWriter.Write(member, trophy);
				BinaryStreamWriter.Write(member, 1);
				WriteBlock(member, deck =>
				{
					BinaryStreamWriter.Write(deck, 1);
					WriteBlock(deck, unit =>
					{
						BinaryStreamWriter.Write(unit, 1);
						BinaryStreamWriter.Write(unit, 0);
						BinaryStreamWriter.Write(unit, unitMasterNo);
					});
					BinaryStreamWriter.Write(deck, 1);
					WriteBlock(deck, magic =>
					{
						BinaryStreamWriter.Write(magic, 1);
						BinaryStreamWriter.Write(magic, 0);
						BinaryStreamWriter.Write(magic, 7);
						BinaryStreamWriter.Write(magic, 1);
					});
				});
			});
		}

		[Fact]
		public void RoomMemberListReadsEveryMemberWithItsDecks()
		{
			var body = new MemoryStream();
			BinaryStreamWriter.Write(body, 2);
			WriteMember(body, 1001u, "リーダー", 120, 11);
			WriteMember(body, 4000000000u, "guest", 95, 22);

			var packet = new PacketRoomMemberList();
			packet.ReadResponseBinary(new MemoryStream(body.ToArray()));

			Assert.Equal(2, packet.AccountInfo.Count);
			Assert.Equal("リーダー", packet.AccountInfo[0].Name);
			Assert.Equal(120, packet.AccountInfo[0].Trophy);
			Assert.Equal(11, packet.AccountInfo[0].DeckList[0].UnitList[0].UnitMasterNo);
			Assert.Equal(7, packet.AccountInfo[0].DeckList[0].MagicList[0].MagicCardMasterNo);
			Assert.Equal(4000000000u, packet.AccountInfo[1].AccountCode);
			Assert.Equal("guest", packet.AccountInfo[1].Name);
			Assert.Equal(22, packet.AccountInfo[1].DeckList[0].UnitList[0].UnitMasterNo);
		}

		[Fact]
		public void BattleStartListReadsWhatItsStructsWrite()
		{
			var body = new MemoryStream();
			BinaryStreamWriter.Write(body, 0);
			BinaryStreamWriter.Write(body, 2);
			BinaryStreamWriter.Write(body, 0);
			BinaryStreamWriter.Write(body, 1);
			new BattleMagicInfoStruct { TeamType = 2, MasterNo = 5, Level = 3, OpenedFlg = 1 }.WriteRequestBody(body);
			BinaryStreamWriter.Write(body, 2);
			new BattleAccountInfoStruct { Name = "left", TeamType = 1 }.WriteRequestBody(body);
			new BattleAccountInfoStruct { Name = "右", TeamType = 2 }.WriteRequestBody(body);

			var packet = new PacketBattleStartCharacterList();
			packet.ReadResponseBinary(new MemoryStream(body.ToArray()));

			Assert.Equal(2, packet.YourTeamType);
			Assert.Equal(5, packet.MagicList[0].MasterNo);
			Assert.Equal(3, packet.MagicList[0].Level);
			Assert.Equal(1, packet.MagicList[0].OpenedFlg);
			Assert.Equal(2, packet.AccountList.Count);
			Assert.Equal("left", packet.AccountList[0].Name);
			Assert.Equal("右", packet.AccountList[1].Name);
			Assert.Equal(2, packet.AccountList[1].TeamType);
		}

		[Fact]
		public void ReaderSwapsTheByteOrderOnlyWhenMadeTo()
		{
			byte[] bytes = { 1, 2, 3, 4 };

			Assert.Equal(0x01020304, new BinaryStreamReader(bytes).ReadInt32());
			Assert.Equal(0x04030201, new BinaryStreamReader(bytes, Encoding.UTF8, false).ReadInt32());
		}

		// A BATTLE_MAGIC_USE reply (TeamType, MasterNo) framed by ConnectionManager.CreateSendBytes: six u16 header fields, the
		// body, encryption, then the size.
		static byte[] Frame(CryptInfo info, int teamType, int masterNo)
		{
			return Framing.Bytes(PacketId.BATTLE_MAGIC_USE, s => { BinaryStreamWriter.Write(s, teamType); BinaryStreamWriter.Write(s, masterNo); }, info);
		}

		[Fact]
		public void PlainPacketIsReadFromRightAfterItsHeader()
		{
			byte[] bytes = Frame(new CryptInfo(), 2, 0x01020304);

			Assert.Equal(new byte[] { 0, 20 }, new[] { bytes[0], bytes[1] });
			Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { bytes[16], bytes[17], bytes[18], bytes[19] });
			var exchange = new ExchangePacket(new MemoryStream(bytes), new CryptInfo());
			Assert.Equal(PacketId.BATTLE_MAGIC_USE, exchange.packetId);
			var reply = exchange.GetReceivePacket<PacketBattleMagicResponse>();
			Assert.Equal(2, reply.TeamType);
			Assert.Equal(0x01020304, reply.MasterNo);
		}

		[Theory]
		[InlineData("XOR")]
		[InlineData("SHUFFLE")]
		[InlineData("XOR,SHUFFLE,XOR")]
		public void EncryptedPacketDecryptsWithTheSameKeyAndPattern(string pattern)
		{
			var info = new CryptInfo(CryptLevel.Custom, "k3y-from-server", pattern);
			byte[] plain = Frame(new CryptInfo(), 0x0A0B0C0D, 0x11223344);
			byte[] bytes = Frame(info, 0x0A0B0C0D, 0x11223344);

			Assert.Equal((int)CryptLevel.Custom, (bytes[2] << 8) | bytes[3]);
			Assert.NotEqual(plain[8..], bytes[8..]);
			var reply = new ExchangePacket(new MemoryStream(bytes), info).GetReceivePacket<PacketBattleMagicResponse>();
			Assert.Equal(0x0A0B0C0D, reply.TeamType);
			Assert.Equal(0x11223344, reply.MasterNo);
		}

		[Fact]
		public void EncryptedPacketWithAnotherKeyFailsItsHashCheck()
		{
			byte[] bytes = Frame(new CryptInfo(CryptLevel.Default, "right key", "XOR,SHUFFLE"), 1, 2);

			var wrong = new CryptInfo(CryptLevel.Default, "wrong key", "XOR,SHUFFLE");
			Assert.Null(new ExchangePacket(new MemoryStream(bytes), wrong).GetReceivePacket<PacketBattleMagicResponse>());
		}
	}
}
