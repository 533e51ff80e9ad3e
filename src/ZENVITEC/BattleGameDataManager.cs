/*
 * Holds the state of one battle that changes while it runs: the registered units and magic cards,
 * score, battle timer and stamps. It also holds the start, result, trophy and reward packets, the
 * UI request events, and unit icon sprites keyed by master number. The constructor creates every
 * container empty and builds the timer from the given battle and countdown times. Units, cards and
 * icons are then added through the Add methods and read back through the Find and Get methods or
 * through copies of the lists. Assigning the trophy or reward packet raises its update event, and
 * Destroy destroys the held icon sprites.
 */
using Solnemex.Extension.Standard;
using ZENVITEC.Unit;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ZENVITEC
{
    /// <summary>
    /// バトル中に変化するゲーム固有の情報
    /// </summary>
    public class BattleGameDataManager : BattleManagerAbstract
    {
        /// <summary>
        /// Each of these five concrete non-generic subclasses of UnityEvent gives one event payload
        /// its own type; they are exposed below as the result, reward and UI request events.
        /// </summary>
        public class PacketBattleResultTrophyUpdate : UnityEvent<PacketBattleResultTrophy>
        {
            public PacketBattleResultTrophyUpdate() { }
        }

        public class PacketBattleRewardResultUpdate : UnityEvent<PacketBattleRewardResult>
        {
            public PacketBattleRewardResultUpdate() { }
        }

        public class ButtonClickEvent : UnityEvent
        {
            public ButtonClickEvent() { }
        }

        public class SendStampRequestEvent : UnityEvent<int>
        {
            public SendStampRequestEvent() { }
        }

        public class SwitchUnitRequestEvent : UnityEvent<int>
        {
            public SwitchUnitRequestEvent() { }
        }
            

        /// <summary>
        /// battleTime and countDownTime are passed unchanged to BattleTimeData, which stores the
        /// countdown negated; the icon dictionary is created here so the icon methods can use it
        /// right away.
        /// </summary>
        public BattleGameDataManager(MonoBehaviour ownerBehaviour, int battleTime, float countDownTime) : base(ownerBehaviour)
        {
            unitDatas = new List<UnitGameData>();
            magicDatas = new List<MagicCardData>();
            scoreData = new ScoreData();
            battleTimeData = new BattleTimeData(battleTime, countDownTime);
            stampData = new StampData();
            iconData = new Dictionary<int, Sprite>();
        }

        /// <summary>
        /// Destroys each non-null icon sprite with DestroyImmediate, then clears the table, so
        /// GetUnitIconSprite returns null for every master number afterwards. Because the method is
        /// virtual, an override that skips this base call leaves the sprites alive.
        /// </summary>
        public virtual void Destroy()
        {
            if (!iconData.IsNull())
            {
                foreach(var data in iconData)
                {
                    if(!data.Value.IsNull())
                    {
                        UnityEngine.Object.DestroyImmediate(data.Value);
                    }
                }
                iconData.Clear();
            }
        }

        //ユニット一覧
        protected List<UnitGameData> unitDatas { get; set; }
        /// <summary>
        /// Returns a new list on every read, so adding to or removing from the result leaves the
        /// registered units unchanged, though the unit objects themselves are shared; the array
        /// form below copies the same way.
        /// </summary>
        public List<UnitGameData> unitGameDataList { get { return new List<UnitGameData>(unitDatas); } }
        public UnitGameData[] unitGameDataArray { get { return unitDatas.ToArray(); } }
  
        /// <summary>
        /// ユニットデータを登録
        /// </summary>
        /// <param name="module"></param>
        public void AddUnitData(UnitModule module)
        {
            unitDatas.Add(module);
        }

        /// <summary>
        /// ユニットデータの検索
        /// </summary>
        /// <param name="unitNo"></param>
        /// <returns></returns> 
        public UnitGameData FindUnitData(int unitNo)
        {
            // List.Find returns the first unit whose unitInfo.UnitNo matches, or null when none
            // does; when unit numbers repeat, later entries are never returned.
            return unitDatas.Find(data => data.unitInfo.UnitNo == unitNo);
        }

        //魔法データの一覧
        protected List<MagicCardData> magicDatas { get; set; }

        /// <summary>
        /// Copied like the unit list: callers get a snapshot and must use AddMagicData to register
        /// cards.
        /// </summary>
        public List<MagicCardData> magicDataList { get { return new List<MagicCardData>(magicDatas); } }
        public MagicCardData[] magicDataArray { get { return magicDatas.ToArray(); } }

        /// <summary>
        /// 魔法データ登録
        /// </summary>
        /// <param name="data"></param>
        public void AddMagicData(MagicCardData data)
        {
            magicDatas.Add(data);
        }

        /// <summary>
        /// 魔法データの検索
        /// </summary>
        /// <param name="magicId"></param>
        /// <returns></returns>
        public MagicCardData FindMagicData(int magicId)
        {
            // Returns the first card with the id, or null. Cards built from the lock-state
            // constructor have no master and report id 0, so looking up 0 can return such a card.
            return magicDatas.Find(data => data.id == magicId);
        }

        /// <summary>
        /// 現在のゲームスコア
        /// </summary>
        public ScoreData scoreData { get; protected set; }

        /// <summary>
        /// バトル時間
        /// </summary>
        public BattleTimeData battleTimeData { get; set; }

        /// <summary>
        /// スタンプ
        /// </summary>
        public StampData stampData { get; set; }

        /// <summary>
        /// 開始当時に存在するキャラ
        /// </summary>
        public PacketBattleStartCharacterList packetBattleStartCharacterList { get; set; }

        /// <summary>
        /// バトルリザート
        /// </summary>
        public PacketBattleResult packetBattleResult { get; set; }

        private PacketBattleResultTrophy _packetBattleResultTrophy;
        public PacketBattleResultTrophy packetBattleResultTrophy
        {
            get
            {
                return _packetBattleResultTrophy;
            }
            set
            {
                // The event fires on every assignment, including null or the same packet again. It
                // fires after the field is stored, so listeners that read the property see the new
                // value.
                _packetBattleResultTrophy = value;
                onPacketBattleResultTrophyUpdate.Invoke(_packetBattleResultTrophy);
            }
        }

        private PacketBattleRewardResult _packetBattleReward;
        public PacketBattleRewardResult packetBattleReward
        {
            get
            {
                return _packetBattleReward;
            }
            set
            {
                // Same order as the trophy packet: store the value first, then notify with it.
                _packetBattleReward = value;
                onPacketBattleRewardResultUpdate.Invoke(_packetBattleReward);
            }
        }

        //報酬情報の更新を検知するイベント
        private PacketBattleResultTrophyUpdate _onPacketBattleResultTrophyUpdate = new PacketBattleResultTrophyUpdate();
        public PacketBattleResultTrophyUpdate onPacketBattleResultTrophyUpdate { get { return _onPacketBattleResultTrophyUpdate; } }

        private PacketBattleRewardResultUpdate _onPacketBattleRewardResultUpdate = new PacketBattleRewardResultUpdate();
        public PacketBattleRewardResultUpdate onPacketBattleRewardResultUpdate { get { return _onPacketBattleRewardResultUpdate; } }
        
        private ButtonClickEvent _onResultCloseClick = new ButtonClickEvent();
        public virtual ButtonClickEvent onResultCloseClick { get { return _onResultCloseClick; } }

        private ButtonClickEvent _onResultTimelineClick = new ButtonClickEvent();
        public virtual ButtonClickEvent onResultTimelineClick { get { return _onResultTimelineClick; } }

        private ButtonClickEvent _onResultTimelineCloseClick = new ButtonClickEvent();
        public virtual ButtonClickEvent onResultTimelineCloseClick { get { return _onResultTimelineCloseClick; } }

        private SendStampRequestEvent _onSendStampRequest = new SendStampRequestEvent();
        public virtual SendStampRequestEvent onSendStampRequest { get { return _onSendStampRequest; } }

        private SwitchUnitRequestEvent _onSwitchUnitRequest = new SwitchUnitRequestEvent();
        public virtual SwitchUnitRequestEvent onSwitchUnitRequest { get { return _onSwitchUnitRequest; } }

        //ユニットアイコンの一覧
        protected Dictionary<int, Sprite> iconData { get; set; }
        /// <summary>
        /// Stored through the TryAddValue extension; Destroy later destroys whatever sprites the
        /// table holds, so a sprite passed in here ends its life with this manager.
        /// </summary>
        public void AddUnitIconData(int masterNo, Sprite spr)
        {
            iconData.TryAddValue(masterNo, spr);
        }

        /// <summary>
        /// ユニットアイコン情報の取得
        /// </summary>
        /// <param name="masterNo"></param>
        public Sprite GetUnitIconSprite(int masterNo)
        {
            // Dictionary.TryGetValue leaves ret null when the master number is absent, so a
            // missing icon gives null rather than an exception.
            Sprite ret = null;
            iconData.TryGetValue(masterNo, out ret);
            return ret;
        }
    }
}
