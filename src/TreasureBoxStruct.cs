/*
 * Defines packet data for treasure box info, treasure rewards and units with a list of skills.
 * Each type writes a short length prefix and then its fields, and reads back by taking that
 * prefix, copying that many bytes into a separate stream and reading the fields from it. The
 * fields are first written to a BinaryNullStream only to get the prefix value from its Size. The
 * field order in WriteRequestBody, in the measuring pass and in ReadResponseBinary must stay
 * identical, or reads shift onto the wrong bytes.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;
using System.IO;
using Packet;

/// <summary>宝箱情報のやり取りに扱うデータ</summary>
public sealed class TreasureBoxStruct : PacketObject
{
	public enum Status
	{
		STATUS_LOCKED			= 0,
		STATUS_UNLOCK_PROCESSING= 1,	// アンロック処理中
		STATUS_OPENED			= 2,	// 開けた状態
	}	

	public long _BoxId;

	public int _Index;

	public int _BoxType;

	public int _Status;

	public int _NeedSec;

	public int _ArenaLevel;

	public int _GoldMin;

	public int _GoldMax;

	public int _UnitCount;

	public int _Rare1Count;

	public int _Rare2Count;

	public int _Rare3Count;

	public override void WriteRequestBody( System.IO.MemoryStream output_stream )
	{
		int totalLength = 0;
		
		// This pass only measures. If WriteLongLong counts 8 bytes and WriteInt counts 4, the
		// prefix here is 8 + 11 × 4 = 52.
		BinaryNullStream stream = new BinaryNullStream();
		stream.WriteLongLong( _BoxId );
		stream.WriteInt( _Index );
		stream.WriteInt( _BoxType );
		stream.WriteInt( _Status );
		stream.WriteInt( _NeedSec );
		stream.WriteInt( _ArenaLevel );
		stream.WriteInt( _GoldMin );
		stream.WriteInt( _GoldMax );
		stream.WriteInt( _UnitCount );
		stream.WriteInt( _Rare1Count );
		stream.WriteInt( _Rare2Count );
		stream.WriteInt( _Rare3Count );

		totalLength = stream.Size;
		
		// The cast keeps only the low 16 bits, so the prefix matches Size only while Size fits in
		// a short.
		IO.BinaryStreamWriter.Write( output_stream, (short)totalLength );

		IO.BinaryStreamWriter.Write( output_stream, _BoxId );
		IO.BinaryStreamWriter.Write( output_stream, _Index );
		IO.BinaryStreamWriter.Write( output_stream, _BoxType );
		IO.BinaryStreamWriter.Write( output_stream, _Status );
		IO.BinaryStreamWriter.Write( output_stream, _NeedSec );
		IO.BinaryStreamWriter.Write( output_stream, _ArenaLevel );
		IO.BinaryStreamWriter.Write( output_stream, _GoldMin );
		IO.BinaryStreamWriter.Write( output_stream, _GoldMax );
		IO.BinaryStreamWriter.Write( output_stream, _UnitCount );
		IO.BinaryStreamWriter.Write( output_stream, _Rare1Count );
		IO.BinaryStreamWriter.Write( output_stream, _Rare2Count );
		IO.BinaryStreamWriter.Write( output_stream, _Rare3Count );
	}

	public override bool ReadResponseBinary( System.IO.MemoryStream input_stream )
	{
		// The prefix is read as a signed 16-bit value. A failed check returns false with the
		// stream already past the prefix and the fields left unchanged.
		int length = IO.BinaryStreamReader.ReadInt16( input_stream );
		
		if( length < 0 || length > input_stream.Length - input_stream.Position )
		{
			return false;
		}
		
		byte[] buffer = new byte[ length ];
		// All length bytes are taken from the outer stream at once, so any body bytes after the
		// last field are skipped, and field reads cannot run past the declared body.
		input_stream.Read( buffer, 0, length );
		
		System.IO.MemoryStream body_stream = new System.IO.MemoryStream( buffer );
		
		_BoxId = IO.BinaryStreamReader.ReadInt64( body_stream );
		_Index = IO.BinaryStreamReader.ReadInt32( body_stream );
		_BoxType = IO.BinaryStreamReader.ReadInt32( body_stream );
		_Status = IO.BinaryStreamReader.ReadInt32( body_stream );
		_NeedSec = IO.BinaryStreamReader.ReadInt32( body_stream );
		_ArenaLevel = IO.BinaryStreamReader.ReadInt32( body_stream );
		_GoldMin = IO.BinaryStreamReader.ReadInt32( body_stream );
		_GoldMax = IO.BinaryStreamReader.ReadInt32( body_stream );
		_UnitCount = IO.BinaryStreamReader.ReadInt32( body_stream );
		_Rare1Count = IO.BinaryStreamReader.ReadInt32( body_stream );
		_Rare2Count = IO.BinaryStreamReader.ReadInt32( body_stream );
		_Rare3Count = IO.BinaryStreamReader.ReadInt32( body_stream );

		return true;
	}
}
/// <summary>宝箱報酬情報のやり取りに扱うデータ</summary>
public sealed class TreasureRewardStruct : PacketObject
{
	public int _Type;

	public int _MasterId;

	public int _AddValue;

	public int _ResultValue;

	public int _IsNew; // 新規追加かどうか

	public override void WriteRequestBody( System.IO.MemoryStream output_stream )
	{
		// Same scheme with five ints. If WriteInt counts 4 bytes, the prefix is 20.
		int totalLength = 0;
		
		BinaryNullStream stream = new BinaryNullStream();
		stream.WriteInt( _Type );
		stream.WriteInt( _MasterId );
		stream.WriteInt( _AddValue );
		stream.WriteInt( _ResultValue );
		stream.WriteInt( _IsNew );

		totalLength = stream.Size;
		
		IO.BinaryStreamWriter.Write( output_stream, (short)totalLength );

		IO.BinaryStreamWriter.Write( output_stream, _Type );
		IO.BinaryStreamWriter.Write( output_stream, _MasterId );
		IO.BinaryStreamWriter.Write( output_stream, _AddValue );
		IO.BinaryStreamWriter.Write( output_stream, _ResultValue );
		IO.BinaryStreamWriter.Write( output_stream, _IsNew );
	}

	public override bool ReadResponseBinary( System.IO.MemoryStream input_stream )
	{
		// Same checks as TreasureBoxStruct: a negative length or a length beyond the remaining
		// bytes returns false.
		int length = IO.BinaryStreamReader.ReadInt16( input_stream );
		
		if( length < 0 || length > input_stream.Length - input_stream.Position )
		{
			return false;
		}
		
		byte[] buffer = new byte[ length ];
		input_stream.Read( buffer, 0, length );
		
		System.IO.MemoryStream body_stream = new System.IO.MemoryStream( buffer );
		
		_Type = IO.BinaryStreamReader.ReadInt32( body_stream );
		_MasterId = IO.BinaryStreamReader.ReadInt32( body_stream );
		_AddValue = IO.BinaryStreamReader.ReadInt32( body_stream );
		_ResultValue = IO.BinaryStreamReader.ReadInt32( body_stream );
		_IsNew = IO.BinaryStreamReader.ReadInt32( body_stream );

		return true;
	}
}

/// <summary>
/// A unit whose body nests a count and then each SkillStruct's own length-prefixed body, followed
/// by IsNew.
/// </summary>
public sealed class UnitStruct : PacketObject
{
	public int UnitMasterNo;
	public int Level;
	public int Exp;
	public short IsNew;
	public List<SkillStruct> _SkillStruct = new List<SkillStruct>();

	public override void WriteRequestBody( System.IO.MemoryStream output_stream )
	{
		int totalLength = 0;
		
		// The measured size covers the three ints, the skill count, each skill's own body and IsNew.
		BinaryNullStream stream = new BinaryNullStream();
		stream.WriteInt( this.UnitMasterNo );
		stream.WriteInt( this.Level );
		stream.WriteInt( this.Exp );
		stream.WriteInt( _SkillStruct.Count );
		// Each skill is written to a temporary stream, so its full serialized form, including its
		// own prefix, is added to the measured size.
		foreach( SkillStruct obj in this._SkillStruct ) { System.IO.MemoryStream skill = new System.IO.MemoryStream(); obj.WriteRequestBody( skill ); stream.WriteBytes( skill.ToArray() ); }
		stream.WriteShort( this.IsNew );
		
		totalLength = stream.Size;
		
		IO.BinaryStreamWriter.Write( output_stream, (short)totalLength );
		IO.BinaryStreamWriter.Write( output_stream, this.UnitMasterNo );
		IO.BinaryStreamWriter.Write( output_stream, this.Level );
		IO.BinaryStreamWriter.Write( output_stream, this.Exp );
		IO.BinaryStreamWriter.Write( output_stream, _SkillStruct.Count );
		// Skills go directly into the output after the count, in list order, which is the order
		// ReadResponseBinary rebuilds them in.
		foreach( SkillStruct obj in this._SkillStruct ) {obj.WriteRequestBody( output_stream ); }
		IO.BinaryStreamWriter.Write( output_stream, this.IsNew );

	}

	public override bool ReadResponseBinary( System.IO.MemoryStream input_stream )
	{
		int length = IO.BinaryStreamReader.ReadInt16( input_stream );
		if( length < 0 || length > input_stream.Length - input_stream.Position )
		{
			return false;
		}
		byte[] buffer = new byte[ length ];
		input_stream.Read( buffer, 0, length );
		System.IO.MemoryStream body_stream = new System.IO.MemoryStream( buffer );
		this.UnitMasterNo = IO.BinaryStreamReader.ReadInt32( body_stream );
		this.Level = IO.BinaryStreamReader.ReadInt32( body_stream );
		this.Exp = IO.BinaryStreamReader.ReadInt32( body_stream );
		int count = IO.BinaryStreamReader.ReadInt32( body_stream );
		// The count is rejected if it is negative or larger than the bytes left in the body.
		if( count < 0 || count > body_stream.Length - body_stream.Position )
		{
			return false;
		}
		for( int i = 0 ; i < count ; ++i )
		{
			SkillStruct obj = new SkillStruct();
			obj.ReadResponseBinary( body_stream );
			// Skills are appended to the existing list, so reading into the same object twice
			// accumulates skills.
			_SkillStruct.Add( obj );
		}
		// IsNew is read as a short after the last skill, matching the write order.
		this.IsNew = IO.BinaryStreamReader.ReadInt16( body_stream );

		return true;
	}
}
