/*
 * Drives a loading gauge panel that is instantiated under a given parent, converting current and
 * maximum counts into a 0 to 1 fill and setting its label and visibility.
 */
using UnityEngine;

namespace ZENVITEC {

	/// <summary>
	/// ロード中表示管理クラス.
	/// </summary> 
	public class LoadingManager : AppManagerAbstract {

		public LoadingManager(MonoBehaviour ownerBehaviour, Transform parent) : base(ownerBehaviour) {
			gaugePanel = Util.InstantiateUI<UI.Load.LoadingGaugePanel>(Environment.Resource.LoadingGauge, parent, null, false);
		}

		protected UI.Load.LoadingGaugePanel gaugePanel { get; set; }

		public virtual void FullProgress() {
			UpdateProgress(1, 1);
		}

		public virtual void UpdateProgress(int current, int max) {
			UpdateProgress((float)current, (float)max);
		}

		public virtual void UpdateProgress(float current, float max) {
			// The ratio is clamped, so 3 of 4 gives 0.75 and 5 of 4 gives 1.
			gaugePanel.UpdateProgress01(Mathf.Clamp01(current / max));
		}

		public virtual void SetLabel(string label) {
			gaugePanel.SetLabel(label);
		}

		public void SetActive(bool value) {
			gaugePanel.gameObject.SetActive(value);
		}

		public void Create() {
			SetActive(true);
			gaugePanel.UpdateProgress01(0);
			// Moving the panel to the last sibling index makes it draw above the other children of
			// its parent in the UI.
			gaugePanel.transform.SetSiblingIndex(gaugePanel.transform.parent.childCount - 1);
		}

	}

}
