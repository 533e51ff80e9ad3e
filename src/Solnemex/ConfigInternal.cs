/*
 * Supplies the built-in configuration values, reading each of them from the static defaults held
 * in DefaultInternalConfig.
 */
using UnityEngine;

namespace Solnemex {
	public class ConfigInternal : ConfigAbstract {
		private bool _isHideFlagsEditLock = false;	// 編集ロック管理フラグ
		
		public override bool isHideFlagsEditLock {
			get { return _isHideFlagsEditLock; }
			set { _isHideFlagsEditLock = value; }
		}

		public override string pathSeparator { get { return DefaultInternalConfig.pathSeparator; } }

		/// <summary>
		/// Takes the first character of the separator string, '/' here.
		/// </summary>
		public override char pathSeparatorChar { get { return DefaultInternalConfig.pathSeparator[0]; } }

		/// <summary>
		/// Every caller gets the same static array, so changing a step's properties changes it for
		/// all readers.
		/// </summary>
		public override RepeatButtonStep[] repeatButtonSteps { get { return DefaultInternalConfig.repeatButtonSteps; } }

		public class DefaultInternalConfig {
			public static readonly string pathSeparator = "/";
			public static readonly string defaultViewName = "UIView(default)";
			public static readonly string configFilePath = "SolnemexLibConfig";
			public static readonly RepeatButtonStep[] repeatButtonSteps = {new RepeatButtonStep(1, 0.2f), new RepeatButtonStep(9, 0.5f), new RepeatButtonStep(0, 0.2f)};
		}
	}
}
