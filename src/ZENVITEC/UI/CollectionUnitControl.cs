/*
 * Keeps the same row-based slot grid as the magic collection menu, here for unit cards. Initialize
 * picks 4 columns in portrait and 3 otherwise, then creates slots rounded up to full rows.
 * CheckPosNum and AdjustmentPosNum add or remove one row of slots per call. The nested context
 * also fills unit card controls in a coroutine and highlights the selected unit. It works on lists
 * passed in by the caller rather than on state held by this class.
 */
namespace ZENVITEC.UI {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Solnemex;
	using Context;
	using System.Collections;
	using static ZENVITEC.Environment;
	using UnityEngine.UI;

	/// <summary>
	/// カードリスト(ユニット).
	/// </summary>
	public class CollectionUnitControl {
		private RectTransform parent;

		int ColumnNum;
		List<GameObject> unitPosList = new List<GameObject>();


		public RectTransform Parent {
			set { parent = value; }
		}

		public int PosNum {
			get { return unitPosList.Count; }
		}

		public void Initialize(RectTransform parent, DeviceRotateType screenType, int unitNum) {
			Parent = parent;
			ColumnNum = screenType == DeviceRotateType.Portrait ? 4 : 3;
			InternalContext.CreatePosList(this, unitNum);
		}

		public GameObject GetCollectionPos(int number) {
			// Slots are counted from the end, as in the magic menu: number 0 is the most recently
			// added slot.
			var index = unitPosList.Count - 1 - number;
			return unitPosList[index];
		}

		public bool CheckPosNum(int unitNum) {
			return InternalContext.CheckPosNum(this , unitNum);
		}

		public void AdjustmentPosNum(int unitNum) {
			InternalContext.AdjustmentPosNum(this , unitNum);
		}

		protected abstract class InternalContext : ContextAbstract {
			public static void CreatePosList(CollectionUnitControl control ,int unitNum) {
				// With 4 columns, 10 units gives (10/4+1)*4 = 12 slots, while 8 units stays at 8.
				var num = (unitNum % control.ColumnNum) == 0 ? unitNum : (unitNum / control.ColumnNum + 1) * control.ColumnNum;

				for(int i=0 ; i < num ; i++) {
					var Obj = Util.InstantiateUI(Resource.LobbyCollectionPos, control.parent);
					control.unitPosList.Add(Obj);
				}
			}

			public static void AdjustmentPosNum(CollectionUnitControl control ,int unitNum) {
				var posNum = control.PosNum;

				if(posNum - unitNum < 0) {
					AddPos(control);
				}
				else if(posNum - unitNum >= control.ColumnNum) {
					// This branch runs only when posNum - unitNum is at least ColumnNum, meaning a
					// full row of slots is unused.
					RemovePos(control);
				}
			}

			public static void AddPos(CollectionUnitControl control) {
				for(var i=0 ; i < control.ColumnNum ; i++) {
					var Obj = Util.InstantiateUI(Resource.LobbyCollectionPos, control.parent);
					control.unitPosList.Add(Obj);
				}
			}

			public static void RemovePos(CollectionUnitControl control) {
				for(var i=0 ; i< control.ColumnNum ; i++) {
					if(i >= control.unitPosList.Count)break;
					var obj = control.unitPosList[i];
					Util.DestroyGameObject(obj);
				}

				control.unitPosList.RemoveRange(0, control.ColumnNum);
			}

			public static IEnumerator UpdateCollectionList(Dictionary<string,Sprite> iconDic , List<DeckMenuUnitInfoControl> collectionList , List<UnitStruct> unitList , RectTransform parent) {
				//カードリストも整える
				if(collectionList.Count < unitList.Count) {
					AddCollectionData(collectionList, unitList.Count - collectionList.Count, parent);
				}

				for(int i=0 ; i < collectionList.Count ; i++) {
					// Each SetUnitData result is yielded, so units are filled one at a time within
					// the coroutine.
					yield return collectionList[i].SetUnitData(iconDic ,unitList[i].UnitMasterNo, unitList[i]);
				}
			}

			private static void AddCollectionData(List<DeckMenuUnitInfoControl> collectionList, int num, RectTransform parent) {
				for(int i=0 ; i < num ; i++) {
					collectionList.Add(DeckMenuUnitInfoControl.CreateControl(parent));
				}
			}

			public static void SelectUnit(List<DeckMenuUnitInfoControl> collectionList, int unitNo) {
				for(var i=0 ; i < collectionList.Count ; i++) {
					// The selection mark is shown only on controls whose unitNo equals unitNo and
					// is hidden on the rest.
					collectionList[i].SetSelectUnitVisible(collectionList[i].unitNo == unitNo);
				}
			}

			public static bool CheckPosNum(CollectionUnitControl control , int unitNum) {
				var posNum = control.PosNum;

				// Returns true when slots are too few or a whole spare row exists, matching the
				// branches in AdjustmentPosNum.
				if(posNum - unitNum < 0) {
					return true;
				}
				if(posNum - unitNum >= control.ColumnNum) {
					return true;
				}
				return false;
			}
		}
	}

}
