/*
 * Defines the abstract shared configuration as a ScriptableObject with one static instance,
 * created on first access as a ConfigInternal. Derived types supply the path separator, the
 * edit-lock flag and the repeat-button step table, which is built from serializable
 * RepeatButtonStep entries.
 */
using System;
using UnityEngine;

namespace Solnemex {
	public abstract class ConfigAbstract : ScriptableObject {
		/// <summary>
		/// ConfigAbstractの単一実装を保持する変数
		/// </summary>
		private static ConfigAbstract _instance;
		/// <summary>
		/// ConfigAbstractの単一実装を取得/変更する
		/// </summary>
		public static ConfigAbstract instance {
			get {
				// When no instance is held, one is created through the protected setter and its
				// hideFlags cleared, so later reads return that same object.
				if(Extension.Standard.UnityObjectExtension_Standard.IsNull(_instance)) {
					InitializeInstance();
					_instance.hideFlags = HideFlags.None;
				}

				return _instance;
			}

			protected set { _instance = value; }
		}

		/// <summary>
		/// Hands the shared UtilAbstract instance to derived classes.
		/// </summary>
		protected static UtilAbstract Util { get { return UtilAbstract.instance; } }
		private static void InitializeInstance() {
			instance = CreateInstance<ConfigInternal>();
		}
		
		/// <summary>
		/// ConfigAbstractの派生先でこの変数に対しtrueを返すようにしていた場合、エディタ上での変更が行えなくなるので、
		/// Inspector上で編集の制御を決めたい場合は、
		/// この変数に値を代入する形で対応してください。
		/// </summary>
		/// <value><c>true</c> if is hide flags edit locked; otherwise, <c>false</c>.</value>
		public abstract bool isHideFlagsEditLock { get; set; }

		public abstract string pathSeparator { get; }

		public abstract char pathSeparatorChar { get; }

		/// <summary>
		/// リピートボタンのステップ数定義
		/// </summary>
		[Serializable]
		public class RepeatButtonStep {
			[SerializeField]
			private int _stepCount = 1;

			[SerializeField]
			private float _duration = 0.1f; // 第１ステップの千遅延時間(秒)

			public RepeatButtonStep() {
			}

			/// <summary>
			/// Sets values through the virtual properties, so a subclass override also runs here.
			/// </summary>
			public RepeatButtonStep(int step, float time) {
				stepCount = step;
				duration = time;
			}

			// ステップの連発回数（一回目）
			public virtual int stepCount {
				get { return _stepCount; }
				set { _stepCount = value; }
			}

			// ステップの遅延時間
			public virtual float duration {
				get { return _duration; }
				set { _duration = value; }
			}
		}	// RepeatButtonStep


		public abstract RepeatButtonStep[] repeatButtonSteps {get;}	// RepeatButton用遅延ステップ定義
	}
}
