/*
 * Holds battle, trophy and matchmaking constants loaded from one JSON object. They cover battle
 * length and winning score, respawn settings and two fixed respawn ranges stored as separate X, Y,
 * Z and H floats, starting unit and magic lists, trophy gains and bonus tables, search-range
 * factors for matchmaking, and unit spawn positions. The JSON constructors call Parse, which reads
 * each value from a key spelled exactly like its property and replaces every field. Properties
 * have protected setters, so consumers can only read an instance once it is parsed. Array
 * properties return the stored arrays, not copies.
 */
namespace Data{
    using System;
    using UnityEngine;

    [System.Serializable]
    public class Const{
        /// <summary>
        /// バトル時間(秒)
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleTime;

        /// <summary>
        /// バトル勝利に必要なスコア
        /// </summary>
        [UnityEngine.SerializeField]
        private int _BattleColdScore;
        
        /// <summary>
        /// マジック個別リスポーンまでのプレイ時間
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnTime;
        
        /// <summary>
        /// リスポーンタイプ
        /// </summary>
        [UnityEngine.SerializeField]
        private int _BattleRespawnType;
        
        /// <summary>
        /// リスポーンポリゴン(1プレイヤー当たり)
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFriendSize;
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置1
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionStart1X;
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置1
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionStart1Y;
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置1
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionStart1Z;
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置1
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionStart1H;
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置1
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionEnd1X;
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置1
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionEnd1Y;
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置1
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionEnd1Z;
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置1
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionEnd1H;
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置2
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionStart2X;
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置2
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionStart2Y;
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置2
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionStart2Z;
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置2
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionStart2H;
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置2
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionEnd2X;
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置2
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionEnd2Y;
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置2
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionEnd2Z;
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置2
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleRespawnFixPositionEnd2H;
        
        /// <summary>
        /// 初期のユニット
        /// </summary>
        [UnityEngine.SerializeField]
        private int[] _FirstUnit;
        
        /// <summary>
        /// 勝利時の加算トロフィー基礎値
        /// </summary>
        [UnityEngine.SerializeField]
        private int _TrophyAddBaseWin;
        
        /// <summary>
        /// 敗北時の加算トロフィー基礎値
        /// </summary>
        [UnityEngine.SerializeField]
        private int _TrophyAddBaseLose;
        
        /// <summary>
        /// ボーナス勝利判定に必要な連勝回数
        /// </summary>
        [UnityEngine.SerializeField]
        private int[] _TrophyBonusWinCount;
        
        /// <summary>
        /// ボーナス得失点
        /// </summary>
        [UnityEngine.SerializeField]
        private double[] _TrophyBonusPoint;
        
        /// <summary>
        /// ボーナス加算ボーダーのスコア
        /// </summary>
        [UnityEngine.SerializeField]
        private int _TrophyBonusBorderScore;
        
        /// <summary>
        /// スコア超過時の得失点
        /// </summary>
        [UnityEngine.SerializeField]
        private int _TrophyBonusBorderScorePoint;
        
        /// <summary>
        /// 対戦相手を選ぶのに参照するトロフィー値の検索範囲の基本倍率
        /// </summary>
        [UnityEngine.SerializeField]
        private double _MatchingBaseRate;
        
        /// <summary>
        /// 対戦相手を選ぶのに参照するトロフィー値の検索範囲の倍率を広める時間の区切りを増やす際に使用
        /// </summary>
        [UnityEngine.SerializeField]
        private double[] _MatchingRangeTime;
        
        /// <summary>
        /// 対戦相手を選ぶのに参照するトロフィー値の検索範囲の倍率を広める時間の区切りを増やす際に使用
        /// </summary>
        [UnityEngine.SerializeField]
        private double[] _MatchingRangeRate;
        
        /// <summary>
        /// 上限のトロフィー
        /// </summary>
        [UnityEngine.SerializeField]
        private int _TrophyMax;
        
        /// <summary>
        /// トロフィー値が0ラインから見て±MatchingLowRankAの範囲内の時、マッチングの検索範囲の倍率を加算する。（0側）
        /// </summary>
        [UnityEngine.SerializeField]
        private int _MatchingLowRankA;
        
        /// <summary>
        /// トロフィー値が0ラインから見て±MatchingLowRankB+MatchingLowRankAの範囲内の時、マッチングの検索範囲の倍率を加算する。
        /// </summary>
        [UnityEngine.SerializeField]
        private int _MatchingLowRankB;
        
        /// <summary>
        /// トロフィー値が0ラインから見て±MatchingLowRankC+MatchingLowRankB+MatchingLowRankAの範囲内の時、マッチングの検索範囲の倍率を加算する。
        /// </summary>
        [UnityEngine.SerializeField]
        private int _MatchingLowRankC;
        
        /// <summary>
        /// 低ランクマッチング時の範囲倍加値
        /// </summary>
        [UnityEngine.SerializeField]
        private double _MatchingLowRankBRange;
        
        /// <summary>
        /// トロフィー差によるポイント加算ボーダー(差が少なくなったら優勝ポイントが加算される。)
        /// </summary>
        [UnityEngine.SerializeField]
        private double[] _UpperTrophyDiffBonusBorder;
        
        /// <summary>
        /// トロフィー差のボーダーを越えた際に加算されるポイント
        /// </summary>
        [UnityEngine.SerializeField]
        private int[] _UpperTrophyDiffBonusPoint;
        
        /// <summary>
        /// トロフィー差によるポイント減算ボーダー(差が大きくなったら敗北ポイントが加算される。)
        /// </summary>
        [UnityEngine.SerializeField]
        private double[] _LowerTrophyDiffBonusBorder;
        
        /// <summary>
        /// トロフィー差のボーダーを越えた際に加算されるポイント
        /// </summary>
        [UnityEngine.SerializeField]
        private int[] _LowerTrophyDiffBonusPoint;
        
        /// <summary>
        /// ユニットの初期配置位置。順番に1P分、2P分
        /// </summary>
        [UnityEngine.SerializeField]
        private Vector3[] _UnitSpawnPos;
        
        /// <summary>
        /// ユニット生成時にReadyになるまでにかかる時間。0になるようにカウントダウンさせて使ってください
        /// </summary>
        [UnityEngine.SerializeField]
        private float _BattleReadyWaitTime;
        
        /// <summary>
        /// 初期のマジック
        /// </summary>
        [UnityEngine.SerializeField]
        private int[] _FirstMagic;
        
        /// <summary>
        /// マガジーリストが何週目を開放して行くか。
        /// </summary>
        [UnityEngine.SerializeField]
        private int _FirstMagicIndexOpenCount;

        /// <summary>
        /// Leaves numbers at zero and arrays null until Parse runs. Reading an array property
        /// before parsing gives null.
        /// </summary>
        public Const(){
        }

        /// <summary>
        /// With isFile true, json is a file path whose content is read before decoding; otherwise
        /// it is JSON text.
        /// </summary>
        public Const(string json, bool isFile = false)
        : this()
        {
            this.Parse(json, isFile);
        }

        /// <summary>
        /// Takes an already decoded LitJson tree, used when the constants arrive inside a larger
        /// JSON document.
        /// </summary>
        public Const(LitJson.JsonData json)
        : this()
        {
            this.Parse(json);
        }
        
        /// <summary>
        /// バトル時間(秒)
        /// </summary>
        public float BattleTime{
            // Parse reads this value as a double and narrows it to float. A value such as 180 is
            // kept exactly, while long fractions lose precision.
            get{
                return this._BattleTime;
            }

            protected set
            {
                this._BattleTime = value;
            }
        }
        
        /// <summary>
        /// バトル勝利に必要なスコア
        /// </summary>
        public int BattleColdScore{
            get{
                return this._BattleColdScore;
            }

            protected set
            {
                this._BattleColdScore = value;
            }
        }
        
        /// <summary>
        /// マジック個別リスポーンまでのプレイ時間
        /// </summary>
        public float BattleRespawnTime{
            get{
                return this._BattleRespawnTime;
            }

            protected set
            {
                this._BattleRespawnTime = value;
            }
        }
        
        /// <summary>
        /// リスポーンタイプ
        /// </summary>
        public int BattleRespawnType{
            // Stored as a raw int; this class gives no meaning to particular values and does no
            // range check.
            get{
                return this._BattleRespawnType;
            }

            protected set
            {
                this._BattleRespawnType = value;
            }
        }
        
        /// <summary>
        /// リスポーンポリゴン(1プレイヤー当たり)
        /// </summary>
        public float BattleRespawnFriendSize{
            // Read as a double and stored as float, like the other size and time values.
            get{
                return this._BattleRespawnFriendSize;
            }

            protected set
            {
                this._BattleRespawnFriendSize = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置1
        /// </summary>
        public float BattleRespawnFixPositionStart1X{
            // The fixed respawn ranges are stored one component at a time, not as Vector3. Start1X
            // to Start1H and End1X to End1H make up the first range, each with X, Y, Z and H.
            get{
                return this._BattleRespawnFixPositionStart1X;
            }

            protected set
            {
                this._BattleRespawnFixPositionStart1X = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置1
        /// </summary>
        public float BattleRespawnFixPositionStart1Y{
            get{
                return this._BattleRespawnFixPositionStart1Y;
            }

            protected set
            {
                this._BattleRespawnFixPositionStart1Y = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置1
        /// </summary>
        public float BattleRespawnFixPositionStart1Z{
            get{
                return this._BattleRespawnFixPositionStart1Z;
            }

            protected set
            {
                this._BattleRespawnFixPositionStart1Z = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置1
        /// </summary>
        public float BattleRespawnFixPositionStart1H{
            // H is a fourth float kept beside X, Y and Z. Nothing in this class combines it with
            // them or checks its value.
            get{
                return this._BattleRespawnFixPositionStart1H;
            }

            protected set
            {
                this._BattleRespawnFixPositionStart1H = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置1
        /// </summary>
        public float BattleRespawnFixPositionEnd1X{
            // End values of range 1 are independent floats. Nothing requires them to be greater
            // than the start values.
            get{
                return this._BattleRespawnFixPositionEnd1X;
            }

            protected set
            {
                this._BattleRespawnFixPositionEnd1X = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置1
        /// </summary>
        public float BattleRespawnFixPositionEnd1Y{
            get{
                return this._BattleRespawnFixPositionEnd1Y;
            }

            protected set
            {
                this._BattleRespawnFixPositionEnd1Y = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置1
        /// </summary>
        public float BattleRespawnFixPositionEnd1Z{
            get{
                return this._BattleRespawnFixPositionEnd1Z;
            }

            protected set
            {
                this._BattleRespawnFixPositionEnd1Z = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置1
        /// </summary>
        public float BattleRespawnFixPositionEnd1H{
            get{
                return this._BattleRespawnFixPositionEnd1H;
            }

            protected set
            {
                this._BattleRespawnFixPositionEnd1H = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置2
        /// </summary>
        public float BattleRespawnFixPositionStart2X{
            // The second range mirrors the first with its own eight floats, read right after range
            // 1's end values.
            get{
                return this._BattleRespawnFixPositionStart2X;
            }

            protected set
            {
                this._BattleRespawnFixPositionStart2X = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置2
        /// </summary>
        public float BattleRespawnFixPositionStart2Y{
            get{
                return this._BattleRespawnFixPositionStart2Y;
            }

            protected set
            {
                this._BattleRespawnFixPositionStart2Y = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置2
        /// </summary>
        public float BattleRespawnFixPositionStart2Z{
            get{
                return this._BattleRespawnFixPositionStart2Z;
            }

            protected set
            {
                this._BattleRespawnFixPositionStart2Z = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン開始位置2
        /// </summary>
        public float BattleRespawnFixPositionStart2H{
            get{
                return this._BattleRespawnFixPositionStart2H;
            }

            protected set
            {
                this._BattleRespawnFixPositionStart2H = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置2
        /// </summary>
        public float BattleRespawnFixPositionEnd2X{
            get{
                return this._BattleRespawnFixPositionEnd2X;
            }

            protected set
            {
                this._BattleRespawnFixPositionEnd2X = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置2
        /// </summary>
        public float BattleRespawnFixPositionEnd2Y{
            get{
                return this._BattleRespawnFixPositionEnd2Y;
            }

            protected set
            {
                this._BattleRespawnFixPositionEnd2Y = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置2
        /// </summary>
        public float BattleRespawnFixPositionEnd2Z{
            get{
                return this._BattleRespawnFixPositionEnd2Z;
            }

            protected set
            {
                this._BattleRespawnFixPositionEnd2Z = value;
            }
        }
        
        /// <summary>
        /// 固定ポジションリスポーン終了位置2
        /// </summary>
        public float BattleRespawnFixPositionEnd2H{
            get{
                return this._BattleRespawnFixPositionEnd2H;
            }

            protected set
            {
                this._BattleRespawnFixPositionEnd2H = value;
            }
        }
        
        /// <summary>
        /// 初期のユニット
        /// </summary>
        public int[] FirstUnit{
            // Sized to the JSON array's length, so an empty JSON list gives a zero-length array,
            // not null. Each entry is an int.
            get{
                return this._FirstUnit;
            }

            protected set
            {
                this._FirstUnit = value;
            }
        }
        
        /// <summary>
        /// 勝利時の加算トロフィー基礎値
        /// </summary>
        public int TrophyAddBaseWin{
            // Win and loss base values are plain ints, read one after the other just after
            // FirstUnit.
            get{
                return this._TrophyAddBaseWin;
            }

            protected set
            {
                this._TrophyAddBaseWin = value;
            }
        }
        
        /// <summary>
        /// 敗北時の加算トロフィー基礎値
        /// </summary>
        public int TrophyAddBaseLose{
            get{
                return this._TrophyAddBaseLose;
            }

            protected set
            {
                this._TrophyAddBaseLose = value;
            }
        }
        
        /// <summary>
        /// ボーナス勝利判定に必要な連勝回数
        /// </summary>
        public int[] TrophyBonusWinCount{
            // Shares a prefix with TrophyBonusPoint, but Parse fills the two arrays separately and
            // does not check that their lengths agree. A caller that pairs them by index must
            // handle a mismatch itself.
            get{
                return this._TrophyBonusWinCount;
            }

            protected set
            {
                this._TrophyBonusWinCount = value;
            }
        }
        
        /// <summary>
        /// ボーナス得失点
        /// </summary>
        public double[] TrophyBonusPoint{
            // Stored as double, unlike the int win counts, so fractional bonus values survive
            // parsing.
            get{
                return this._TrophyBonusPoint;
            }

            protected set
            {
                this._TrophyBonusPoint = value;
            }
        }
        
        /// <summary>
        /// ボーナス加算ボーダーのスコア
        /// </summary>
        public int TrophyBonusBorderScore{
            // Border score and its point value are two separate ints; this class does not compare
            // any score against them.
            get{
                return this._TrophyBonusBorderScore;
            }

            protected set
            {
                this._TrophyBonusBorderScore = value;
            }
        }
        
        /// <summary>
        /// スコア超過時の得失点
        /// </summary>
        public int TrophyBonusBorderScorePoint{
            get{
                return this._TrophyBonusBorderScorePoint;
            }

            protected set
            {
                this._TrophyBonusBorderScorePoint = value;
            }
        }
        
        /// <summary>
        /// 対戦相手を選ぶのに参照するトロフィー値の検索範囲の基本倍率
        /// </summary>
        public double MatchingBaseRate{
            // Kept as double with no float narrowing, so the value read from JSON is stored at
            // full precision.
            get{
                return this._MatchingBaseRate;
            }

            protected set
            {
                this._MatchingBaseRate = value;
            }
        }
        
        /// <summary>
        /// 対戦相手を選ぶのに参照するトロフィー値の検索範囲の倍率を広める時間の区切りを増やす際に使用
        /// </summary>
        public double[] MatchingRangeTime{
            // MatchingRangeTime and MatchingRangeRate are separate double arrays, each sized to
            // its own JSON array. Any pairing by index is left to callers, and their lengths are
            // never compared.
            get{
                return this._MatchingRangeTime;
            }

            protected set
            {
                this._MatchingRangeTime = value;
            }
        }
        
        /// <summary>
        /// 対戦相手を選ぶのに参照するトロフィー値の検索範囲の倍率を広める時間の区切りを増やす際に使用
        /// </summary>
        public double[] MatchingRangeRate{
            get{
                return this._MatchingRangeRate;
            }

            protected set
            {
                this._MatchingRangeRate = value;
            }
        }
        
        /// <summary>
        /// 上限のトロフィー
        /// </summary>
        public int TrophyMax{
            // Stored as given; Parse applies no clamping against it or against any other trophy
            // value.
            get{
                return this._TrophyMax;
            }

            protected set
            {
                this._TrophyMax = value;
            }
        }
        
        /// <summary>
        /// トロフィー値が0ラインから見て±MatchingLowRankAの範囲内の時、マッチングの検索範囲の倍率を加算する。（0側）
        /// </summary>
        public int MatchingLowRankA{
            // MatchingLowRankA, B and C are stored as three separate ints. No sums or bands are
            // computed in this class.
            get{
                return this._MatchingLowRankA;
            }

            protected set
            {
                this._MatchingLowRankA = value;
            }
        }
        
        /// <summary>
        /// トロフィー値が0ラインから見て±MatchingLowRankB+MatchingLowRankAの範囲内の時、マッチングの検索範囲の倍率を加算する。
        /// </summary>
        public int MatchingLowRankB{
            get{
                return this._MatchingLowRankB;
            }

            protected set
            {
                this._MatchingLowRankB = value;
            }
        }
        
        /// <summary>
        /// トロフィー値が0ラインから見て±MatchingLowRankC+MatchingLowRankB+MatchingLowRankAの範囲内の時、マッチングの検索範囲の倍率を加算する。
        /// </summary>
        public int MatchingLowRankC{
            get{
                return this._MatchingLowRankC;
            }

            protected set
            {
                this._MatchingLowRankC = value;
            }
        }
        
        /// <summary>
        /// 低ランクマッチング時の範囲倍加値
        /// </summary>
        public double MatchingLowRankBRange{
            // Read as double alongside the three integer bands above; this class does not apply it
            // to them.
            get{
                return this._MatchingLowRankBRange;
            }

            protected set
            {
                this._MatchingLowRankBRange = value;
            }
        }
        
        /// <summary>
        /// トロフィー差によるポイント加算ボーダー(差が少なくなったら優勝ポイントが加算される。)
        /// </summary>
        public double[] UpperTrophyDiffBonusBorder{
            // The Upper and Lower border and point arrays come in pairs: borders are double,
            // points are int. Each array is parsed on its own, with no check that a border array
            // and its point array have the same length.
            get{
                return this._UpperTrophyDiffBonusBorder;
            }

            protected set
            {
                this._UpperTrophyDiffBonusBorder = value;
            }
        }
        
        /// <summary>
        /// トロフィー差のボーダーを越えた際に加算されるポイント
        /// </summary>
        public int[] UpperTrophyDiffBonusPoint{
            get{
                return this._UpperTrophyDiffBonusPoint;
            }

            protected set
            {
                this._UpperTrophyDiffBonusPoint = value;
            }
        }
        
        /// <summary>
        /// トロフィー差によるポイント減算ボーダー(差が大きくなったら敗北ポイントが加算される。)
        /// </summary>
        public double[] LowerTrophyDiffBonusBorder{
            get{
                return this._LowerTrophyDiffBonusBorder;
            }

            protected set
            {
                this._LowerTrophyDiffBonusBorder = value;
            }
        }
        
        /// <summary>
        /// トロフィー差のボーダーを越えた際に加算されるポイント
        /// </summary>
        public int[] LowerTrophyDiffBonusPoint{
            get{
                return this._LowerTrophyDiffBonusPoint;
            }

            protected set
            {
                this._LowerTrophyDiffBonusPoint = value;
            }
        }
        
        /// <summary>
        /// ユニットの初期配置位置。順番に1P分、2P分
        /// </summary>
        public Vector3[] UnitSpawnPos{
            // Each element is a Vector3 assembled from an object with x, y and z. Parse accepts
            // any number of elements, so the count comes only from the JSON.
            get{
                return this._UnitSpawnPos;
            }

            protected set
            {
                this._UnitSpawnPos = value;
            }
        }
        
        /// <summary>
        /// ユニット生成時にReadyになるまでにかかる時間。0になるようにカウントダウンさせて使ってください
        /// </summary>
        public float BattleReadyWaitTime{
            // Only the stored value; this class runs no countdown and never changes it after
            // Parse.
            get{
                return this._BattleReadyWaitTime;
            }

            protected set
            {
                this._BattleReadyWaitTime = value;
            }
        }
        
        /// <summary>
        /// 初期のマジック
        /// </summary>
        public int[] FirstMagic{
            // An int array filled the same way as FirstUnit, one int per JSON element.
            get{
                return this._FirstMagic;
            }

            protected set
            {
                this._FirstMagic = value;
            }
        }
        
        /// <summary>
        /// マガジーリストが何週目を開放して行くか。
        /// </summary>
        public int FirstMagicIndexOpenCount{
            // A single int read last in Parse; this class does not use it to index FirstMagic.
            get{
                return this._FirstMagicIndexOpenCount;
            }

            protected set
            {
                this._FirstMagicIndexOpenCount = value;
            }
        }

        /// <summary>
        /// Reads the whole file when isFile is true, then decodes the text with JsonMapper.ToObject
        /// and passes the tree to the JsonData overload.
        /// </summary>
        public void Parse(string json, bool isFile = false){
            if(isFile){
                System.IO.StreamReader sr = new System.IO.StreamReader(json);
                json = sr.ReadToEnd();
            }
            
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
            this.Parse(data);
        }
        
        /// <summary>
        /// Reads every key without a fallback, in a fixed order, through the protected setters. If
        /// a read throws part way, fields already assigned keep their new values and later fields
        /// keep their old ones, so the instance can hold a mix.
        /// </summary>
        public void Parse(LitJson.JsonData json){
            this.BattleTime = (float)JsonNumber.ToDouble(json["BattleTime"]);
            // Integer settings use LitJson's explicit int conversion on the JSON value.
            this.BattleColdScore = (int)json["BattleColdScore"];
            this.BattleRespawnTime = (float)JsonNumber.ToDouble(json["BattleRespawnTime"]);
            this.BattleRespawnType = (int)json["BattleRespawnType"];
            this.BattleRespawnFriendSize = (float)JsonNumber.ToDouble(json["BattleRespawnFriendSize"]);
            // Sixteen fixed-position floats follow, one key each: range 1 start then end, then
            // range 2 start then end, each in the order X, Y, Z, H.
            this.BattleRespawnFixPositionStart1X = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionStart1X"]);
            this.BattleRespawnFixPositionStart1Y = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionStart1Y"]);
            this.BattleRespawnFixPositionStart1Z = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionStart1Z"]);
            this.BattleRespawnFixPositionStart1H = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionStart1H"]);
            this.BattleRespawnFixPositionEnd1X = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionEnd1X"]);
            this.BattleRespawnFixPositionEnd1Y = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionEnd1Y"]);
            this.BattleRespawnFixPositionEnd1Z = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionEnd1Z"]);
            this.BattleRespawnFixPositionEnd1H = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionEnd1H"]);
            this.BattleRespawnFixPositionStart2X = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionStart2X"]);
            this.BattleRespawnFixPositionStart2Y = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionStart2Y"]);
            this.BattleRespawnFixPositionStart2Z = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionStart2Z"]);
            this.BattleRespawnFixPositionStart2H = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionStart2H"]);
            this.BattleRespawnFixPositionEnd2X = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionEnd2X"]);
            this.BattleRespawnFixPositionEnd2Y = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionEnd2Y"]);
            this.BattleRespawnFixPositionEnd2Z = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionEnd2Z"]);
            this.BattleRespawnFixPositionEnd2H = (float)JsonNumber.ToDouble(json["BattleRespawnFixPositionEnd2H"]);
            
            {
                // Each array block allocates a new array of the JSON array's Count and fills it
                // element by element. Parsing again replaces the previous array rather than
                // writing into it, so references callers already hold keep the old values.
                LitJson.JsonData FirstUnit_json = json["FirstUnit"];
                this.FirstUnit = new int[FirstUnit_json.Count];
                for(int i = 0; i < FirstUnit_json.Count; i++){
                    this.FirstUnit[i] = (int)FirstUnit_json[i];
                }
            }
            
            this.TrophyAddBaseWin = (int)json["TrophyAddBaseWin"];
            this.TrophyAddBaseLose = (int)json["TrophyAddBaseLose"];
            
            {
                // The win counts are converted to int one element at a time, in JSON order.
                LitJson.JsonData TrophyBonusWinCount_json = json["TrophyBonusWinCount"];
                this.TrophyBonusWinCount = new int[TrophyBonusWinCount_json.Count];
                for(int i = 0; i < TrophyBonusWinCount_json.Count; i++){
                    this.TrophyBonusWinCount[i] = (int)TrophyBonusWinCount_json[i];
                }
            }
            
            {
                LitJson.JsonData TrophyBonusPoint_json = json["TrophyBonusPoint"];
                this.TrophyBonusPoint = new double[TrophyBonusPoint_json.Count];
                for(int i = 0; i < TrophyBonusPoint_json.Count; i++){
                    this.TrophyBonusPoint[i] = JsonNumber.ToDouble(TrophyBonusPoint_json[i]);
                }
            }
            
            this.TrophyBonusBorderScore = (int)json["TrophyBonusBorderScore"];
            this.TrophyBonusBorderScorePoint = (int)json["TrophyBonusBorderScorePoint"];
            // The double setting is stored without narrowing, unlike the float fields above.
            this.MatchingBaseRate = JsonNumber.ToDouble(json["MatchingBaseRate"]);
            
            {
                // The time thresholds are read before the rates; both arrays keep their JSON
                // order.
                LitJson.JsonData MatchingRangeTime_json = json["MatchingRangeTime"];
                this.MatchingRangeTime = new double[MatchingRangeTime_json.Count];
                for(int i = 0; i < MatchingRangeTime_json.Count; i++){
                    this.MatchingRangeTime[i] = JsonNumber.ToDouble(MatchingRangeTime_json[i]);
                }
            }
            
            {
                LitJson.JsonData MatchingRangeRate_json = json["MatchingRangeRate"];
                this.MatchingRangeRate = new double[MatchingRangeRate_json.Count];
                for(int i = 0; i < MatchingRangeRate_json.Count; i++){
                    this.MatchingRangeRate[i] = JsonNumber.ToDouble(MatchingRangeRate_json[i]);
                }
            }
            
            // Trophy cap and the three low-rank bands are read as ints with no relation checked
            // between them.
            this.TrophyMax = (int)json["TrophyMax"];
            this.MatchingLowRankA = (int)json["MatchingLowRankA"];
            this.MatchingLowRankB = (int)json["MatchingLowRankB"];
            this.MatchingLowRankC = (int)json["MatchingLowRankC"];
            // The range factor is a double, read straight after the integer bands.
            this.MatchingLowRankBRange = JsonNumber.ToDouble(json["MatchingLowRankBRange"]);
            
            {
                // Upper border values are doubles and their points, read next, are ints; the two
                // arrays are filled separately.
                LitJson.JsonData UpperTrophyDiffBonusBorder_json = json["UpperTrophyDiffBonusBorder"];
                this.UpperTrophyDiffBonusBorder = new double[UpperTrophyDiffBonusBorder_json.Count];
                for(int i = 0; i < UpperTrophyDiffBonusBorder_json.Count; i++){
                    this.UpperTrophyDiffBonusBorder[i] = JsonNumber.ToDouble(UpperTrophyDiffBonusBorder_json[i]);
                }
            }
            
            {
                LitJson.JsonData UpperTrophyDiffBonusPoint_json = json["UpperTrophyDiffBonusPoint"];
                this.UpperTrophyDiffBonusPoint = new int[UpperTrophyDiffBonusPoint_json.Count];
                for(int i = 0; i < UpperTrophyDiffBonusPoint_json.Count; i++){
                    this.UpperTrophyDiffBonusPoint[i] = (int)UpperTrophyDiffBonusPoint_json[i];
                }
            }
            
            {
                // Lower border and point arrays are filled the same way as the upper pair, with
                // the same lack of a length check.
                LitJson.JsonData LowerTrophyDiffBonusBorder_json = json["LowerTrophyDiffBonusBorder"];
                this.LowerTrophyDiffBonusBorder = new double[LowerTrophyDiffBonusBorder_json.Count];
                for(int i = 0; i < LowerTrophyDiffBonusBorder_json.Count; i++){
                    this.LowerTrophyDiffBonusBorder[i] = JsonNumber.ToDouble(LowerTrophyDiffBonusBorder_json[i]);
                }
            }
            
            {
                LitJson.JsonData LowerTrophyDiffBonusPoint_json = json["LowerTrophyDiffBonusPoint"];
                this.LowerTrophyDiffBonusPoint = new int[LowerTrophyDiffBonusPoint_json.Count];
                for(int i = 0; i < LowerTrophyDiffBonusPoint_json.Count; i++){
                    this.LowerTrophyDiffBonusPoint[i] = (int)LowerTrophyDiffBonusPoint_json[i];
                }
            }
            
            {
                // Each element must be an object with x, y and z. The vector is filled in a local
                // before being stored in the array slot.
                LitJson.JsonData UnitSpawnPos_json = json["UnitSpawnPos"];
                this.UnitSpawnPos = new Vector3[UnitSpawnPos_json.Count];
                for(int index = 0; index < UnitSpawnPos_json.Count; index++){
                    Vector3 element = new Vector3();
                    LitJson.JsonData elementJson = UnitSpawnPos_json[index];
                    element.x = (float)JsonNumber.ToDouble(elementJson["x"]);
                    element.y = (float)JsonNumber.ToDouble(elementJson["y"]);
                    element.z = (float)JsonNumber.ToDouble(elementJson["z"]);
                    this.UnitSpawnPos[index] = element;
                }
            }
            
            // Narrowed to float like the other time values.
            this.BattleReadyWaitTime = (float)JsonNumber.ToDouble(json["BattleReadyWaitTime"]);
            
            {
                // Sized and filled exactly like FirstUnit.
                LitJson.JsonData FirstMagic_json = json["FirstMagic"];
                this.FirstMagic = new int[FirstMagic_json.Count];
                for(int i = 0; i < FirstMagic_json.Count; i++){
                    this.FirstMagic[i] = (int)FirstMagic_json[i];
                }
            }
            
            // The last key read. If every read above succeeded, each field now reflects this JSON
            // object.
            this.FirstMagicIndexOpenCount = (int)json["FirstMagicIndexOpenCount"];
        }
    }
}
