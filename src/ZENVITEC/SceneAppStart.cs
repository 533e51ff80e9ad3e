using ZENVITEC;
using static ZENVITEC.Environment;
using System.Collections;
using UnityEngine;

namespace ZENVITEC
{
	//画面:この画面に遷移します
	public class SceneAppStart : MonoBehaviour
	{
		//START
		protected virtual IEnumerator Start()
		{
			// Characters missing from the built-in Arial font are looked up in these system fonts
			// in the order listed, so Japanese text can render on iOS and Android.
			Font arialFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			arialFont.fontNames = new string[]{
					".Hiragino Kaku Gothic Interface",
					"MotoyaLMaru",
					"MotoyaLCedar",
					"RobotoSansFallback",
					"Droid Sans Fallback",
				};

			GameConfig.isRotateEasyLock = false;

			SceneInit.ChangeToInit();
			yield break;
		}
	}
}
