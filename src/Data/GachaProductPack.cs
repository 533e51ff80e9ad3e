using UnityEngine;
using System.Collections.Generic;

namespace Data
{
	/// ガチャ景品用マスターデータクラス
	/// <summary>
	/// Gacha product pack.
	/// </summary>
	
	/// Gacha product pack.
	/// </summary>
	public class GachaProductPack
	{
	//Public
		/// ガチャ景品用マスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProductPack"/> class.
		/// </summary>
		public GachaProductPack()
		{
			// The cache is created before Parse so that Find never reads a null list.
			packMemberNameCache = new System.Collections.Generic.List<KeyValuePair<int, GachaProduct>>();
		}
		
		/// ガチャ景品用マスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProductPack"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProductPack"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public GachaProductPack(string json, bool isFile = false) : this()
		{
			// Expects an array of {"Key": int, "Value": string}, where each Value is GachaProduct
			// JSON.
			Parse(json,isFile);
		}

		/// ガチャ景品用マスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProductPack"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProductPack"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public GachaProductPack(LitJson.JsonData json) : this()
		{
			Parse(json);
		}
	
		/// packのキーと値
		/// <summary>
		/// Gets or sets the pack value.
		/// </summary>
		/// <value>The pack value.</value>
		[SerializeField]
		private KeyValuePair<int, string>[] _packValue;
		/// <summary>
		/// Find trims this list whenever a lookup misses.
		/// </summary>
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
		private System.Collections.Generic.List<KeyValuePair<int, GachaProduct>> _packMemberNameCache;
		public System.Collections.Generic.List<KeyValuePair<int, GachaProduct>> packMemberNameCache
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
			// A reparse replaces the list but keeps cached products for old keys.
			packValue = new KeyValuePair<int, string>[json.Count];
			for(int i = 0 ; i < json.Count; i++)
			{
				var item = json[i];
				// Duplicate keys are kept, but only the first one is found.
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
		public GachaProduct Find(int key)
		{
			//1.キャッシュ検索
			var findCache = packMemberNameCache.Find(item => item.Key == key);
			// A missing cache entry is a default pair with a null Value, which is why Value is the
			// test.
			if(findCache.Value != null) return findCache.Value;
			//2.mapのkey値を探す。
			foreach(var item in packValue)
			{
				if(item.Key == key)
				{
					//近いものをキャッシュする。
					GachaProduct member = new GachaProduct(item.Value);
					// Caching keeps lookups of the same key returning the same instance without
					// reparsing.
					packMemberNameCache.Add(new KeyValuePair<int, GachaProduct>(key, member));
					return member;
				}
			}
			//3.見つからなかったキーを除外する。
			packValue = System.Array.FindAll(packValue, item => item.Key != key);
			return null;
		}
	}
}
