/*
 * Drives one status row. CreateControl adds the component to the row's GameObject and keeps the
 * UnitStatusDetail; SetStatusElement loads the icon for a status index and writes the value, with
 * an optional increase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using ZENVITEC.Context;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
    public class UnitStatusDetailControl : Solnemex.SolnemexBehaviour
{
		#region field
		private UnitStatusDetail unitStatusDetail;
		#endregion
		#region method
		/// <summary>
		/// UnitStatusDetailControl のインスタンスの生成
		/// </summary>		
		public static UnitStatusDetailControl CreateControl(UnitStatusDetail uiPanel)
		{
			var control = uiPanel.gameObject.AddComponent<UnitStatusDetailControl>();
			control.unitStatusDetail = uiPanel;

			return control;
		}
		/// <summary>
		/// ステータスの状態をViewに反映
		/// </summary>		
	    public void SetStatusElement(int index,int value, int? upValue)
	    {
		    // An empty path skips loading, so the icon keeps whatever sprite it already had.
		    string strIconPath = UtilConst.GetUnitStatusIconPath(index);
		    if(strIconPath != string.Empty)
		    {
		        Context.Load.LoadSpriteFromLocalResource(dst =>{	
					unitStatusDetail.statusIcon.sprite = dst;
				},strIconPath);
		    }

		    // Only a positive increase is shown: value 120 with upValue 15 gives
		    // 120<color=lime>+15</color>, a green +15 when the Text renders rich text; null, 0 or
		    // a negative upValue give just 120.
		    if(upValue != null &&  upValue > 0)
			{
				unitStatusDetail.statusValue.text = value.ToString()+"<color=lime>+" + upValue.ToString()+"</color>";
			}
			else
			{
				unitStatusDetail.statusValue.text = value.ToString();
			}
	    }
		#endregion
    }	
}
