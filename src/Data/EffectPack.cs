using UnityEngine;
using System.Collections.Generic;

namespace Data
{
	/// Effect用のマスターデータクラス
	/// <summary>
	/// Effect pack.
	/// </summary>
	
	/// Effect pack.
	/// </summary>
	public class EffectPack
	{
	//Public
		/// Effect用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.EffectPack"/> class.
		/// </summary>
		public EffectPack()
		{
			// The cache must exist before Parse runs so that Find can read it on a freshly built
			// pack.
			packMemberNameCache = new System.Collections.Generic.List<KeyValuePair<int, Effect>>();
		}
		
		/// Effect用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.EffectPack"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.EffectPack"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public EffectPack(string json, bool isFile = false) : this()
		{
			// The JSON must be an array of {"Key": int, "Value": string} objects, where each Value
			// is itself Effect JSON.
			Parse(json,isFile);
		}

		/// Effect用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.EffectPack"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.EffectPack"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public EffectPack(LitJson.JsonData json) : this()
		{
			// Parsing a node that is not an array makes the Count and index access below fail.
			Parse(json);
		}
	
		/// packのキーと値
		/// <summary>
		/// Gets or sets the pack value.
		/// </summary>
		/// <value>The pack value.</value>
		[SerializeField]
		private KeyValuePair<int, string>[] _packValue;
		public KeyValuePair<int, string>[] packValue
		{
			get { return _packValue; }
			protected set { _packValue = value; }
		}
	
		/// キャッシュ用のキーと値
		/// <summary>
		/// Gets or sets the pack member name cache.
		/// </summary>
		/// <value>The pack member name cache.</value>
		[SerializeField]
		private System.Collections.Generic.List<KeyValuePair<int, Effect>> _packMemberNameCache;
		public System.Collections.Generic.List<KeyValuePair<int, Effect>> packMemberNameCache
		{
			get { return _packMemberNameCache; }
			protected set { _packMemberNameCache = value; }
		}
	
		
		/// ファイルを読み込むかjsonを読み込みます.
		/// <summary>
		/// Parse the specified json and isFile.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public void Parse(string json , bool isFile = false)
		{
			if(isFile)
			{
				System.IO.StreamReader reader = new System.IO.StreamReader( json );
				json = reader.ReadToEnd();
			}
			
			LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(json);
			this.Parse(jsonData);
		}
		
		/// Jsonを読み込みます
		/// <summary>
		/// Parse the specified json.
		/// </summary>
		/// <param name="json">Json.</param>
		public void Parse(LitJson.JsonData json)
		{
			// Each parse replaces the whole key list, but the cache is kept, so entries from
			// before a reparse are still returned by Find.
			packValue = new KeyValuePair<int, string>[json.Count];
			for(int i = 0 ; i < json.Count; i++)
			{
				var item = json[i];
				// Duplicate keys are allowed here, but Find uses only the first one.
				int packValue_key = (int)item["Key"];
				string packValue_value = (string)item["Value"];
				packValue[i] = new KeyValuePair<int, string>(packValue_key, packValue_value);
			}
			
		}
		
		/// キーに対応した単体のマスタークラスを返す。
		/// <summary>
		/// Find the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		public Effect Find(int key)
		{
			//1.キャッシュ検索
			var findCache = packMemberNameCache.Find(item => item.Key == key);
			// KeyValuePair is a struct, so a cache miss gives a default pair whose Value is null,
			// and a null Value is what marks the miss.
			if(findCache.Value != null) return findCache.Value;
			//2.mapのkey値を探す。
			foreach(var item in packValue)
			{
				// A linear scan, so a lookup that misses the cache costs O(n) in the number of
				// entries.
				if(item.Key == key)
				{
					//近いものをキャッシュする。
					Effect member = new Effect(item.Value);
					// The parsed Effect is cached so that later lookups skip JSON parsing and
					// return the same instance.
					packMemberNameCache.Add(new KeyValuePair<int, Effect>(key, member));
					return member;
				}
			}
			//3.見つからなかったキーを除外する。
			packValue = System.Array.FindAll(packValue, item => item.Key != key);
			return null;
		}
	}
}
