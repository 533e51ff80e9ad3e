/*
 * Static base for context classes. Its properties reach the managers owned by
 * SystemManager.instance, and its coroutine start and stop calls go through that manager's
 * CoroutineManager, so static code can run coroutines without its own MonoBehaviour. Each property
 * reads SystemManager.instance again on every access rather than keeping a reference.
 */
using UnityEngine;

using System.Collections;

using Packet;

namespace ZENVITEC.Context
{
	public abstract class ContextAbstract
	{
		/* 静的プロパティ群 */
		
		public static Solnemex.UtilAbstract Util
		{
			get{ return Solnemex.UtilAbstract.instance; }
		}
		
		protected static SystemManager systemManager
		{
			get{ return SystemManager.instance; }
		}
		
		protected static CoroutineManager coroutineManager
		{
			get{ return systemManager.coroutineManager; }
		}
		
		protected static CanvasManager canvasManager
		{
			get{ return systemManager.canvasManager; }
		}
		
		protected static DownloadManager downloadManager
		{
			get{ return systemManager.downloadManager; }
		}
		
		protected static AssetBundleManager assetBundleManager
		{
			get{ return systemManager.assetBundleManager; }
		}
		
		protected static MasterDataManager masterDataManager
		{
			get{ return systemManager.masterDataManager; }
		}
		
		protected static SoundManager soundManager
		{
			get{ return systemManager.soundManager; }
		}
		
		protected static AppDataManager appDataManager
		{
			get{ return systemManager.appDataManager; }
		}

		protected static LocalizeManager localizeManager
		{
			get{ return systemManager.localizeManager; }
		}

		/* コルーチン操作の隠蔽 */
		
		protected static Coroutine StartCoroutine( IEnumerator routine )
		{
			// The coroutine runs on the CoroutineManager's object, so it lives and stops with that
			// object rather than with the caller.
			return coroutineManager.StartCoroutine(routine);
		}
		
		protected static Coroutine StartCoroutine( string methodName )
		{
			return coroutineManager.StartCoroutine(methodName);
		}
		
		protected static Coroutine StartCoroutine( string methodName, object value )
		{
			return coroutineManager.StartCoroutine(methodName, value);
		}
		
		protected static void StopCoroutine( Coroutine routine )
		{
			coroutineManager.StopCoroutine(routine);
		}
		
		protected static void StopCoroutine( string methodName )
		{
			// In Unity, stopping by method name only stops coroutines that were started by name,
			// not ones started from an IEnumerator.
			coroutineManager.StopCoroutine(methodName);
		}
	}
}
