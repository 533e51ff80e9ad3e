/*
 * Packs a list of MessagePack objects into a request stream and, on the receiving side, turns a
 * length-prefixed MessagePack array into a string-keyed dictionary. WriteStreamForObjectList calls
 * seriarizeByMessagePack to get the bytes first, because their count has to be written ahead of
 * them. makeMsgPackObjMap reads an Int32 length, checks it, unpacks the array and pairs up its
 * entries. Convert<T> reads a single unpacked value as a requested primitive type.
 */
using UnityEngine;
using System.Collections.Generic;
using MsgPack;

// システム上のインポートが前提
using System.IO;
using System.Security.Cryptography;

using MsgPack.Serialization;

public class MessagePackService
{
	#region シリアライズ (リクエスト時用)

	/// <summary>
	/// リクエスト用としてパック
	/// </summary>
	public static void WriteStreamForObjectList( MemoryStream stream, List<MessagePackObject> objList )
	{
		// A fixed short value of 1 is written first in the frame, ahead of the length and the
		// payload.
		short result = 1;
		IO.BinaryStreamWriter.Write( stream, result );
		
		byte[] messagePackObject = seriarizeByMessagePack( objList );

		// MessagePackObjectをSeriarize化したときの、サイズ
		int length = messagePackObject.Length;
		// The Int32 length goes ahead of the payload so a reader can size its buffer, as
		// makeMsgPackObjMap does with ReadInt32.
		IO.BinaryStreamWriter.Write( stream, length );

		// MessagePackObjectをSeriarize化したデータ
		stream.Write( messagePackObject, 0, messagePackObject.Length );
	}

	/// <summary>
	/// MesssagePackObjectのSerialize
	/// </summary>
	protected static byte[] seriarizeByMessagePack( List<MessagePackObject> objList )
	{
		MemoryStream mp_stream = new MemoryStream();
		MessagePackSerializer<List<MessagePackObject>> serializer = MessagePackSerializer.Get< List<MessagePackObject> >();
		serializer.Pack( mp_stream, objList );

		// ToArray copies only the bytes written, not the stream's spare capacity.
		return mp_stream.ToArray();		
	}

	#endregion
	
	
	#region 受け取り用-msgpackの受け取り用(デシリアライズ時)
	
	/// <summary>
	/// (Used by enpacked MsgPackObject Only)<br />
	/// 型キャストを実装。<br />
	/// 型指定で値を返す
	/// </summary>
	public static object Convert<T>( MessagePackObject obj )
	{
		// Only an exact type match is taken. For example, Convert<int> returns a boxed AsInt32
		// result, and any type not listed, such as decimal, falls through to ToObject. The return
		// type is object, so callers still cast.
		System.Type returnType = typeof(T);
		if( returnType == typeof( byte ) )
		{
			return obj.AsByte();
		}
		else if( returnType == typeof( short ) )
		{
			return obj.AsInt16();
		}
		else if( returnType == typeof( ushort ) )
		{
			return obj.AsUInt16();
		}
		else if( returnType == typeof( int ) )
		{
			return obj.AsInt32();
		}
		else if( returnType == typeof( uint ) )
		{
			return obj.AsUInt32();
		}
		else if( returnType == typeof( long ) )
		{
			return obj.AsInt64();
		}
		else if( returnType == typeof( ulong ) )
		{
			return obj.AsUInt64();
		}
		else if( returnType == typeof( string ) )
		{
			return obj.AsString();
		}
		else if( returnType == typeof( bool ) )
		{
			return obj.AsBoolean();
		}
		else if( returnType == typeof( float ) )
		{
			return obj.AsSingle();
		}
		else if( returnType == typeof( double ) )
		{
			return obj.AsDouble();
		}
		else
		{
			return obj.ToObject();
		}
	}

	/// <summary>
	/// 渡されてきたMessagePackObjectがキーバリュー形式なのを前提に、配列 → Dictionary形式に偏光する。
	/// ※{ key1, 値1, key2, 値2, key3, 値3...}  偶数が名前、奇数が値前提
	/// </summary>
	public static Dictionary<string, MessagePackObject> makeMsgPackObjMap(MemoryStream stream)
	{
		Dictionary<string, MessagePackObject> ret = new Dictionary<string,MessagePackObject>();
		
		int bufferLength = IO.BinaryStreamReader.ReadInt32( stream );
		
		// The buffer is a fixed 65335 bytes, whatever bufferLength is, so any bytes past
		// bufferLength stay zero.
		byte[] buffer = new byte[ 65335 ];
		// A length that is negative, larger than the buffer, or larger than the bytes left after
		// Position throws InvalidDataException before anything is read.
		if( bufferLength < 0 || bufferLength > buffer.Length || bufferLength > stream.Length - stream.Position )
		{
			throw new InvalidDataException( "invalid message pack length: " + bufferLength );
		}
		stream.Read( buffer, 0, bufferLength );
		
		var serializer = MessagePackSerializer.Get<MessagePackObject[]>();
		
		var unpacked = serializer.UnpackSingleObject( buffer );
		
		// The i + 1 < Length test drops an unpaired last entry. For example, 5 entries give pairs
		// (0,1) and (2,3), and entry 4 is ignored.
		for( int i = 0 ; i + 1 < unpacked.Length ; i += 2 )/* ←２個ずつ */
		{
			string key = unpacked.GetValue(i).ToString();/*偶数が名前処理*/
			// Dictionary.Add throws ArgumentException if the same key appears twice in the array.
			ret.Add( key, unpacked[ i + 1 ] );/* ←奇数が値データなので、+1で加える */
		}		
		
		return ret;
	}

	#endregion
	
}
