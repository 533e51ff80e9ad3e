/*
 * Manages a grid of placeholder slot objects and a list of magic card controls under one parent
 * transform. Initialize sets the column count from the screen orientation (4 in portrait, 3
 * otherwise) and creates slots rounded up to whole rows. CheckPosNum and AdjustmentPosNum then
 * grow or shrink the slot list one row at a time. UpdateCollectionData runs a coroutine that
 * filters the given magic list against master data, resizes the card control list to match, and
 * loads each card in turn. SelectMagic highlights the card with the matching number.
 */
namespace ZENVITEC.UI {
using static ZENVITEC.Environment;
using ZENVITEC.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Solnemex;
using Solnemex.Extension.Standard;
using System.Collections;
using UnityEngine.UI;

	/// <summary>
	/// カードリスト(魔法).
	/// </summary>
	public class CollectionMagicMenu {
		private RectTransform parent;

		int ColumnNum;
		/// <summary>
		/// Card controls live under the same parent as the slots, and UpdateCollectionList keeps
		/// their count equal to the filtered magic list.
		/// </summary>
		List<DeckMagicCardInfoControl> collectionMagicList = new List<DeckMagicCardInfoControl>();
		private List<GameObject> magicPosList = new List<GameObject>();


		public RectTransform Parent {
			set { parent = value; }
		}

		public int PosNum {
			get { return magicPosList.Count; }
		}

		public static CollectionMagicMenu Create(RectTransform parent, DeviceRotateType screenType) {
			var menu = new CollectionMagicMenu();
			menu.Parent = parent;
			// Create only stores the parent and the column count; no slots exist until Initialize
			// or AddPos runs.
			menu.ColumnNum = screenType == DeviceRotateType.Portrait ? 4 : 3;
			return menu;
		}

		public void Initialize(RectTransform parent, DeviceRotateType screenType, int magicNum) {
			Parent = parent;
			ColumnNum = screenType == DeviceRotateType.Portrait ? 4 : 3;
			InternalContext.CreatePosList(this, magicNum);
		}

		public Coroutine UpdateCollectionData(List<MagicStruct> magicList, Dictionary<string,Sprite> iconDic) {
			return SystemManager.instance.coroutineManager.StartCoroutine(InternalContext.UpdateCollectionList(collectionMagicList, magicList, parent, iconDic));
		}

		public void SelectMagic(int magicNo) {
			InternalContext.SelectMagic(collectionMagicList , magicNo);
		}

		public GameObject GetCollectionPos(int number) {
			// Slots are counted from the end: with 8 slots, number 0 maps to index 7 and number 7
			// maps to index 0.
			var index = magicPosList.Count - 1 - number;
			return magicPosList[index];
		}

		public bool CheckPosNum(int magicNum) {
			return InternalContext.CheckPosNum(this , magicNum);
		}

		public void AdjustmentPosNum(int magicNum) {
			InternalContext.AdjustmentPosNum(this , magicNum);
		}

		protected abstract class InternalContext : LobbyContextAbstract {
			public static void CreatePosList(CollectionMagicMenu control ,int magicNum) {
				// Rounds up to full rows. With 3 columns, 7 gives (7/3+1)*3 = 9 slots, 6 stays 6,
				// and 0 gives no slots.
				var num = (magicNum % control.ColumnNum) == 0 ? magicNum : (magicNum / control.ColumnNum + 1) * control.ColumnNum;
				for(int i=0 ; i < num ; i++) {
					var obj = Util.InstantiateUI(Resource.LobbyCollectionPos, control.parent);
					control.magicPosList.Add(obj);
				}
			}

			public static void AdjustmentPosNum(CollectionMagicMenu control ,int magicNum) {
				var posNum = control.PosNum;
				// One call adds or removes one row only. With 3 columns, 9 slots and 14 magic, it
				// adds 3 slots to reach 12, which is still short. CheckPosNum stays true, so the
				// caller must repeat the call.
				if(posNum - magicNum < 0) {
					AddPos(control);
				}
				else if(posNum - magicNum >= control.ColumnNum) {
					RemovePos(control);
				}
			}

			public static void AddPos(CollectionMagicMenu control) {
				for(var i=0 ; i < control.ColumnNum ; i++) {
					var obj = Util.InstantiateUI(Resource.LobbyCollectionPos, control.parent);
					control.magicPosList.Add(obj);
				}
			}

			public static void RemovePos(CollectionMagicMenu control) {
				for(var i=0 ; i< control.ColumnNum ; i++) {
					if(i >= control.magicPosList.Count)break;
					// Removal takes slots from the front of the list, which are the ones
					// GetCollectionPos maps to the highest numbers.
					var obj = control.magicPosList[i];
					Util.DestroyGameObject(obj);
				}

				control.magicPosList.RemoveRange(0, control.ColumnNum);
			}

			public static IEnumerator UpdateCollectionList(List<DeckMagicCardInfoControl> collectionList, List<MagicStruct> magicList , RectTransform parent ,Dictionary<string,Sprite> iconDic) {
				// Entries whose MagicMasterNo has no master data record are dropped, so every card
				// control receives data that exists in the master table.
				var CheckedList = new List<MagicStruct>();
				for(int i =0 ; i < magicList.Count ; i++) {
					Data.MagicCard magicData = masterDataManager.magicCard.Find(magicList[i].MagicMasterNo);
					if(magicData.IsNull()) continue;
					CheckedList.Add( magicList[i]);
				}

				//カードリストも整える
				if(collectionList.Count < CheckedList.Count) {
					AddCollectionData(collectionList, CheckedList.Count - collectionList.Count, parent);
				}
				else if(collectionList.Count > CheckedList.Count) {
					SubCollectionData(collectionList,collectionList.Count - CheckedList.Count);
				}

				for(int i=0 ; i< collectionList.Count ; i++) {
					// Each SetMagicData result is yielded, so cards are filled one after another
					// inside this coroutine.
					yield return collectionList[i].SetMagicData(CheckedList[i].MagicMasterNo, CheckedList[i], iconDic);
				}
			}

			private static void AddCollectionData(List<DeckMagicCardInfoControl > collectionList, int num, RectTransform parent) {
				for(int i=0 ; i < num ; i++) {
					collectionList.Add(DeckMagicCardInfoControl.CreateControl(parent));
				}
			}

			private static void SubCollectionData(List<DeckMagicCardInfoControl> collectionList, int num) {
				for(var i=0 ; i < num ; i++) {
					// Surplus controls are destroyed from the front of the list, and the remaining
					// controls are refilled in order afterwards.
					Util.DestroyUnityObject(collectionList[i].gameObject);
				}

				collectionList.RemoveRange(0,num);
			}

			public static void SelectMagic(List<DeckMagicCardInfoControl> collectionList, int magicNo) {
				for(var i=0 ; i < collectionList.Count ; i++) {
					// Every control whose magicNo equals magicNo is shown as selected and all
					// others are cleared. When no control matches, all are cleared.
					collectionList[i].SetSelectVisible(collectionList[i].magicNo == magicNo);
				}
			}

			/// <summary>
			/// Uses the same conditions as AdjustmentPosNum, so it returns true exactly when that
			/// call would add or remove a row.
			/// </summary>
			public static bool CheckPosNum(CollectionMagicMenu control , int magicNum) {
				var posNum = control.PosNum;
				if(posNum - magicNum < 0) {
					return true;
				}
				if(posNum - magicNum >= control.ColumnNum) {
					return true;
				}
				return false;
			}
		}
	}

}
