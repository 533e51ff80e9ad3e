using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Solnemex.Extension.Standard;

using ZENVITEC.Context;
using ZENVITEC.UI;

namespace ZENVITEC
{
    public partial class SceneLobby
    {
        #region TreasureBoxOpen
        /// <summary>
        /// 宝箱開封画面のプレハブ
        /// </summary>
        protected static string treasureBoxOpenPanel { get { return "UI/TreasureBox/TreasureBoxVariablePanel"; } }

        /// <summary>
        /// ゴールド報酬のカード画像
        /// </summary>
        protected static string treasureBoxGoldImage { get { return "UI/TreasureBox/GoldCard"; } }

        /// <summary>
        /// 宝箱を開ける
        /// Opens a box whose unlock time has run out. On success the lobby data takes the rewards
        /// first, then each reward plays in the opening scene; on an error code the error popup is
        /// shown. Either way the box list is asked for again, so the slot shows the server's
        /// state. A second open while one is running is ignored.
        /// </summary>
        protected virtual IEnumerator TresureBoxOpenLoadInternal(TreasureBoxStruct box)
        {
            if (isTreasureBoxOpening) { yield break; }
            isTreasureBoxOpening = true;

            PacketTreasureBoxOpenResult result = null;
            yield return LobbyServerAPI.TreasureBoxOpenRequest(delegate (PacketTreasureBoxOpenResult res) { result = res; }, box._BoxId);

            // No response shows nothing; the list request below still redraws the slots.
            if (!result.IsNull())
            {
                if (result._ErrCode == (int)PacketTreasureBoxOpenResult.Result.SUCCESS)
                {
                    yield return StartCoroutine(UpdateTreasureRewardData(result._TreasureRewards));

                    List<IconData> iconList = new List<IconData>();
                    yield return StartCoroutine(LoadTreasureRewardIcons(result._TreasureRewards, iconList));

                    yield return StartCoroutine(TresureBoxOpenView(box, result._TreasureRewards, iconList));
                }
                else
                {
                    yield return Popup.TreasureBoxOpenResultPopup((PacketTreasureBoxOpenResult.Result)result._ErrCode);
                }
            }

            LobbyServerAPI.TreasureBoxListRequest();
            isTreasureBoxOpening = false;
        }

        /// <summary>
        /// Gold is set from the reward's total; units and magic cards come from fresh lists, since
        /// a new one is not in the lobby data yet. The deck screens are then redrawn.
        /// </summary>
        protected virtual IEnumerator UpdateTreasureRewardData(List<TreasureRewardStruct> rewards)
        {
            bool isUnit = false;
            bool isMagic = false;
            foreach (TreasureRewardStruct reward in rewards)
            {
                switch ((PacketTreasureBoxOpenResult.RewardType)reward._Type)
                {
                    case PacketTreasureBoxOpenResult.RewardType.GOLD:
                        lobbyDataManager.Gold = reward._ResultValue;
                        break;
                    case PacketTreasureBoxOpenResult.RewardType.UNIT:
                        isUnit = true;
                        break;
                    case PacketTreasureBoxOpenResult.RewardType.MAGIC:
                        isMagic = true;
                        break;
                }
            }

            if (isUnit)
            {
                PacketUnitListResult unitRes = null;
                yield return LobbyServerAPI.UnitListRequest((dst) => { unitRes = dst; });
                if (!unitRes.IsNull())
                {
                    yield return LobbyUpdateContext.UpdateUnitList(unitRes);
                }
            }

            if (isMagic)
            {
                PacketMagicListResult magicRes = null;
                yield return LobbyServerAPI.MagicListRequest((dst) => { magicRes = dst; });
                if (!magicRes.IsNull())
                {
                    yield return LobbyUpdateContext.UpdateMagicCardList(magicRes);
                }
            }

            lobbyCanvasManager.deckEditUpdateData();
        }

        /// <summary>
        /// One IconData per reward, in the rewards' order: the unit icon, the magic card image or
        /// the gold card image.
        /// </summary>
        protected virtual IEnumerator LoadTreasureRewardIcons(List<TreasureRewardStruct> rewards, List<IconData> iconList)
        {
            foreach (TreasureRewardStruct reward in rewards)
            {
                IconData iconData = new IconData();
                iconData.type = (PacketTreasureBoxOpenResult.RewardType)reward._Type;
                iconData.masterNo = reward._MasterId;

                switch (iconData.type)
                {
                    case PacketTreasureBoxOpenResult.RewardType.UNIT:
                        yield return UtilUI.LoadUnitIcon((spr) => { iconData.icon = spr; }, iconData.masterNo);
                        break;
                    case PacketTreasureBoxOpenResult.RewardType.MAGIC:
                        yield return UtilUI.LoadMagicCardIcon((spr) => { iconData.icon = spr; }, iconData.masterNo);
                        break;
                    case PacketTreasureBoxOpenResult.RewardType.GOLD:
                        yield return Context.Load.LoadSpriteFromLocalResource((spr) => { iconData.icon = spr; }, treasureBoxGoldImage);
                        break;
                }

                iconList.Add(iconData);
            }
        }

        /// <summary>
        /// Plays the rewards one by one in the opening scene, each until the player taps; the first
        /// starts with the box appearing. The scene is destroyed after the last one. A box model
        /// that fails to load shows nothing.
        /// </summary>
        protected virtual IEnumerator TresureBoxOpenView(TreasureBoxStruct box, List<TreasureRewardStruct> rewards, List<IconData> iconList)
        {
            Data.TreasureBoxType boxType = masterDataManager.treasureBoxType.Find(box._BoxType);
            GameObject boxModel = null;
            yield return Context.Load.LoadManagedAssetBundle((res) =>
            {
                if (!res.IsNull())
                {
                    boxModel = res.MainAsset().InstantiateGameObject();
                }
            }, boxType.image, true);

            if (boxModel.IsNull())
            {
                yield break;
            }

            TreasureBoxVariablePanel panel = Util.InstantiateUI<TreasureBoxVariablePanel>(treasureBoxOpenPanel, lobbyCanvasManager.WindowArea);
            panel.SetTreasureBoxModel(boxModel);

            for (int i = 0; i < rewards.Count; ++i)
            {
                TreasureRewardStruct reward = rewards[i];
                IconData iconData = iconList[i];
                string rareText;
                string cardName;
                int level;
                int nextCount;
                GetTreasureRewardText(iconData, out rareText, out cardName, out level, out nextCount);

                yield return panel.PlayAnimation(null, iconData.type, rareText, iconData.icon, cardName,
                                                 reward._AddValue, level, reward._ResultValue, nextCount, reward._IsNew != 0, i == 0);
            }

            Util.DestroyUnityObject(panel.gameObject);
        }

        /// <summary>
        /// The level is the owned one after the lists were refreshed, and nextCount the cards that
        /// level needs to level up (0 at the top level). Gold has only its name.
        /// </summary>
        protected virtual void GetTreasureRewardText(IconData iconData, out string rareText, out string cardName, out int level, out int nextCount)
        {
            rareText = string.Empty;
            cardName = "ゴールド";
            level = 0;
            nextCount = 0;

            switch (iconData.type)
            {
                case PacketTreasureBoxOpenResult.RewardType.UNIT:
                    {
                        Data.Unit unit = masterDataManager.unit.Find(iconData.masterNo);
                        rareText = UtilUI.GetRarityText(unit.rare);
                        cardName = SystemManager.instance.localizeManager.LocalizeConstString(unit.name);
                        UnitStruct unitData = LobbyDataContext.GetUnitData(iconData.masterNo);
                        level = unitData.IsNull() ? 1 : unitData.Level;
                        Data.UnitLevel unitLevel = masterDataManager.unitLevel.Find(iconData.masterNo, level);
                        nextCount = unitLevel.IsNull() ? 0 : unitLevel.NeedExp;
                        break;
                    }
                case PacketTreasureBoxOpenResult.RewardType.MAGIC:
                    {
                        Data.MagicCard magicCard = masterDataManager.magicCard.Find(iconData.masterNo);
                        rareText = UtilUI.GetRarityText(magicCard.rare);
                        cardName = SystemManager.instance.localizeManager.LocalizeConstString(magicCard.name);
                        MagicStruct magicData = LobbyDataContext.GetMagicData(iconData.masterNo);
                        level = magicData.IsNull() ? 1 : magicData.Level;
                        Data.MagicCardLevel magicLevel = masterDataManager.magicCardLevel.Find(iconData.masterNo, level);
                        nextCount = magicLevel.IsNull() ? 0 : magicLevel.NeedExp;
                        break;
                    }
            }
        }
        #endregion
    }
}
