/*
 * Static helpers that turn lobby numbers into display strings: levels, experience, reward ranges,
 * counts, rarity stars and durations. Others build stat arrays or stat differences from unit level
 * data, and split master-data parameter scripts into key/value pairs. The icon and image loaders
 * either look up a master record by number in masterDataManager and pass on its path, or take the
 * path directly. Unit sprites come from a remote common-image path, and magic, card and skill
 * icons from local resources. Duration text takes its unit suffixes from localizeManager.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using Data;
using Solnemex;
using Solnemex.Extension;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    /// <summary>
    /// Abstract, so the two instance ToSkillParameter/ToMagicParameter overloads need a derived
    /// context object. Every other member is static.
    /// </summary>
    public abstract class UtilUI : LobbyContextAbstract
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected UtilUI()
        {
        }

        /// <summary>
        /// レベルをテキストに変換
        /// </summary>
        /// <param name="level">レベル</param>
        /// <returns>レベル</returns>
        public static string GetLevelText(int level)
        {
            // Only the number itself. For example, 12 gives "12".
            return new StringBuilder()
                .Append(level)
                .ToString();
        }

        /// <summary>
        /// 経験値をテキストに変換
        /// </summary>
        /// <param name="experienceNow">現在の経験値</param>
        /// <param name="experienceNeed">必要経験値</param>
        /// <returns>経験値</returns>
        public static string GetExperienceText(int experienceNow, int experienceNeed)
        {
            // Produces "now/need". For example, 40 and 100 give "40/100".
            return new StringBuilder()
                .Append(experienceNow)
                .Append("/")
                .Append(experienceNeed)
                .ToString();
        }

        /// <summary>
        /// 経験値スライダのスケールを取得
        /// </summary>
        /// <param name="experienceNow">現在の経験値</param>
        /// <param name="experienceNeed">必要経験値</param>
        /// <returns>経験値スライダのスケール</returns>
        public static float GetExperienceScale(int experienceNow, int experienceNeed)
        {
            // Float division gives the fill fraction: 40/100 gives 0.4. A zero need gives
            // infinity, or NaN when both values are zero, rather than an exception. Values above
            // the need give a result above 1.
            return ((float)experienceNow) / ((float)experienceNeed);
        }

        /// <summary>
        /// 報酬テキストを取得
        /// </summary>
        /// <param name="minMoney">最小金額</param>
        /// <param name="maxMoney">最大金額</param>
        /// <returns>報酬テキスト</returns>
        public static string GetMoneyText(int minMoney, int maxMoney)
        {
            // The two bounds are joined with a full-width wave dash. For example, 100 and 300 give
            // "100～300".
            return new StringBuilder()
                .Append(minMoney)
                .Append("～")
                .Append(maxMoney)
                .ToString();
        }

        /// <summary>
        /// 勝利数テキストを取得
        /// </summary>
        /// <param name="trophy">トロフィー数</param>
        /// <returns>勝利数テキスト</returns>
        public static string GetTrophyText(int trophy)
        {
            return trophy.ToString();
        }

        /// <summary>
        /// カード枚数テキストを取得
        /// </summary>
        /// <param name="cardCount">カード数</param>
        /// <returns>カード枚数テキスト</returns>
        public static string GetCardText(int cardCount)
        {
            return cardCount.ToString();
        }

        /// <summary>
        /// お宝テキストを取得
        /// </summary>
        /// <param name="rare1Count">S</param>
        /// <param name="rare2Count">UR</param>
        /// <param name="rare3Count">R</param>
        /// <returns>カード枚数テキスト</returns>
        public static string GetConfirmCardText(int rare1Count, int rare2Count, int rare3Count)
        {
            // Every nonzero count is shown; the branches below cover the common layouts and the
            // final part joins whichever counts remain nonzero.
            if (rare1Count != 0 && rare2Count != 0 && rare3Count != 0)
            {
                // Only this three-count layout breaks the line before the third label.
                return new StringBuilder()
                    .Append("(レア確定枠: ")
                    .Append(rare1Count)
                    .Append(", Sレア確定枠: ")
                    .Append(rare2Count)
                    .Append(",\n Uレア確定枠: ")
                    .Append(rare3Count)
                    .Append(")")
                    .ToString();
            }

            // The third count is zero here, since the case of all three nonzero has already
            // returned. For example, (2, 1, 0) gives "(レア確定枠: 2, Sレア確定枠: 1)".
            if (rare1Count != 0 && rare2Count != 0)
            {
                return new StringBuilder()
                    .Append("(レア確定枠: ")
                    .Append(rare1Count)
                    .Append(", Sレア確定枠: ")
                    .Append(rare2Count)
                    .Append(")")
                    .ToString();
            }

            // Reached only when the second count is zero, so this is the first count on its own:
            // (3, 0, 0) gives "(レア確定枠: 3)".
            if (rare1Count != 0 && rare3Count == 0)
            {
                return new StringBuilder()
                    .Append("(レア確定枠: ")
                    .Append(rare1Count)
                    .Append(")")
                    .ToString();
            }

            // The remaining cases are handled here, where the first count is zero, or the first
            // and third are nonzero while the second is zero. For example, (0, 0, 3) gives
            // "(Uレア確定枠: 3)".
            var parts = new List<string>();
            if (rare1Count != 0) parts.Add("レア確定枠: " + rare1Count);
            if (rare2Count != 0) parts.Add("Sレア確定枠: " + rare2Count);
            if (rare3Count != 0) parts.Add("Uレア確定枠: " + rare3Count);

            // All counts zero gives an empty string rather than null.
            if (parts.Count == 0)
            {
                return string.Empty;
            }
            return "(" + string.Join(", ", parts.ToArray()) + ")";
        }

        /// <summary>
        /// 残り時間テキストを取得
        /// </summary>
        /// <param name="sec">残り時間</param>
        /// <returns>残り時間テキスト</returns>
        public static string GetTimeStringFromSeconds(int sec)
        {
            // For example, 3725 seconds becomes 1 hour, 2 minutes and 5 seconds before formatting.
            return GetTimeString(TimeSpan.FromSeconds(sec));
        }

        /// <summary>
        /// SゲートパラメータをTimeSpanから文字列に変換して返す
        /// </summary>
        /// <param name="timeSpan">SゲートパラメータTimeSpan</param>
        /// <returns>テキスト</returns>
        public static string GetTimeString(TimeSpan timeSpan)
        {
            var strBuilder = new StringBuilder()
            .Append(string.Empty);

            // Each unit appears only if its component is positive, so zero parts are skipped. 3725
            // seconds gives "1", the UI_home_022 suffix, "2", the UI_home_023 suffix, "5" and the
            // UI_home_024 suffix. Zero or negative spans give an empty string, and milliseconds
            // are dropped.
            if (timeSpan.Days > 0)
            {
                strBuilder.Append(timeSpan.Days)
                          .Append(ContextAbstract.localizeManager.LocalizeConstString("UI_home_021"));
            }
            if (timeSpan.Hours > 0)
            {
                strBuilder.Append(timeSpan.Hours)
                          .Append(ContextAbstract.localizeManager.LocalizeConstString("UI_home_022"));
            }
            if (timeSpan.Minutes > 0)
            {
                strBuilder.Append(timeSpan.Minutes)
                          .Append(ContextAbstract.localizeManager.LocalizeConstString("UI_home_023"));
            }
            if (timeSpan.Seconds > 0)
            {
                strBuilder.Append(timeSpan.Seconds)
                          .Append(ContextAbstract.localizeManager.LocalizeConstString("UI_home_024"));
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// ユニットステータスを取得
        /// </summary>
        /// <param name="unitLevelData">ユニットレベルデータ</param>
        /// <returns>ユニットステータスリスト</returns>
        public static int[] GetUnitStatus(UnitLevel unitLevelData)
        {
            // The order of the seven entries is fixed, and callers index by it: HP, SP, physical
            // attack, physical defense, magic attack, magic defense, critical.
            var list = new List<int>();
            list.Add(unitLevelData.MaxHp); // 体力(HP)
            list.Add(unitLevelData.MaxSp); // 魔力(SP)
            // Attack is shown as the floored mean of min and max. For example, 10 and 15 give 12.
            var physicsValue = Mathf.FloorToInt((unitLevelData.PhysicsMinAttack + unitLevelData.PhysicsMaxAttack) / 2); // 物理攻撃力
            list.Add(physicsValue);
            list.Add(unitLevelData.PhysicsDef); // 物理防御力
            var magicValue = Mathf.FloorToInt((unitLevelData.MagicMinAttack + unitLevelData.MagicMaxAttack) / 2); ;     // 魔法攻撃力
            list.Add(magicValue);
            list.Add(unitLevelData.MagicDef); // 魔法防御力
            list.Add(unitLevelData.Critical); // クリティカル率

            return list.ToArray();
        }

        /// <summary>
        /// ユニットステータスを取得
        /// </summary>
        /// <param name="unitLevelData">ユニットレベルデータ</param>
        /// <param name="nextLevelData">次の強化後ユニットレベルデータ</param>
        /// <returns>ユニットステータスリスト</returns>
        public static int?[] GetUnitNextStatus(UnitLevel unitLevelData, UnitLevel nextLevelData)
        {
            // Same seven-entry order as GetUnitStatus, but each entry is next minus current. Every
            // entry is set, even though the type allows null.
            var list = new List<int?>();
            list.Add(nextLevelData.MaxHp - unitLevelData.MaxHp); // 体力(HP)
            list.Add(nextLevelData.MaxSp - unitLevelData.MaxSp); // 魔力(SP)
            var physicsNowValue = Mathf.FloorToInt((unitLevelData.PhysicsMinAttack + unitLevelData.PhysicsMaxAttack) / 2); // 更新前　物理攻撃力
            var physicsNextValue = Mathf.FloorToInt((nextLevelData.PhysicsMinAttack + nextLevelData.PhysicsMaxAttack) / 2); // 更新後　物理攻撃力
            // The difference of the two floored means. For example, current 10–15 (12) and next
            // 13–16 (14) give 2.
            list.Add(physicsNextValue - physicsNowValue);
            list.Add(nextLevelData.PhysicsDef - unitLevelData.PhysicsDef); // 物理防御力
            var magicNowValue = Mathf.FloorToInt((unitLevelData.MagicMinAttack + unitLevelData.MagicMaxAttack) / 2);    // 更新前　魔法攻撃力
            var magicNextValue = Mathf.FloorToInt((nextLevelData.MagicMinAttack + nextLevelData.MagicMaxAttack) / 2);   // 更新後　魔法攻撃力
            list.Add(magicNextValue - magicNowValue);
            list.Add(nextLevelData.MagicDef - unitLevelData.MagicDef); // 魔法防御力
            list.Add(nextLevelData.Critical - unitLevelData.Critical); // クリティカル率

            return list.ToArray();
        }

        /// <summary>
        /// レアリティ文字列を作成
        /// </summary>
        /// <returns>レアリティ文字列</returns>
        public static string GetRarityText(int num)
        {
            // One star per unit of num. For example, 3 gives "★★★", and zero or a negative value
            // gives an empty string.
            string str = string.Empty;
            for(int i = 0; i < num; i++)
            {
                str += "★";
            }
            return str;
        }

        /// <summary>
        /// スキルデータセリフを取得
        /// </summary>
        /// <param name="id">マスターNo.</param>
        /// <param name="level">レベル</param>
        /// <returns>スキルデータセリフを取得</returns>
        public virtual List<string[]> ToSkillParameter(int id, int level)
        {
            // Looks the skill up by id and level, then parses it with the static overload.
            var skill = masterDataManager.skill.Find(id, level);
            return ToSkillParameter(skill);
        }

        /// <summary>
        /// スキルデータセリフを取得
        /// </summary>
        /// <param name="skill">スキルデータ</param>
        /// <returns>スキルデータセリフを取得</returns>
        public static List<string[]> ToSkillParameter(Skill skill)
        {
            // A missing record gives null, not an empty list, so callers must check for null.
            if (skill.IsNull() == true)
            {
                return null;
            }
            var list = new List<string[]>();

            // The script is split on commas and then on '='. Pieces without '=' are dropped, and
            // extra '=' parts are kept. For example, "a=1,b,c=2=3" gives ["a","1"] and
            // ["c","2","3"].
            var pairs = skill.param_desc_script.Split(',');
            foreach (var pair in pairs)
            {
                var keyValue = pair.Split('=');
                if (keyValue.Length > 1)
                {
                    list.Add(keyValue);
                }
            }
            return list;
        }

        /// <summary>
        /// 魔法データセリフを取得
        /// </summary>
        /// <param name="id">マスターNo.</param>
        /// <param name="level">レベル</param>
        /// <returns>魔法データセリフを取得</returns>
        public virtual List<string[]> ToMagicParameter(int id, int level)
        {
            // Same as the skill version, but it reads the magic card level table.
            var magic = masterDataManager.magicCardLevel.Find(id, level);
            return ToMagicParameter(magic);
        }

        /// <summary>
        /// 魔法データセリフを取得
        /// </summary>
        /// <param name="magic">魔法データ</param>
        /// <returns>魔法データセリフを取得</returns>
        public static List<string[]> ToMagicParameter(MagicCardLevel magic)
        {
            if (magic.IsNull() == true)
            {
                return null;
            }
            var list = new List<string[]>();

            // Parsed the same way as skill scripts: comma-separated pairs, with entries that lack
            // '=' skipped.
            var pairs = magic.param_desc_script.Split(',');
            foreach (var pair in pairs)
            {
                var keyValue = pair.Split('=');
                if (keyValue.Length > 1)
                {
                    list.Add(keyValue);
                }
            }
            return list;
        }

        /// <summary>
        /// ユニットアイコン読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="masterNo">マスターNo</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadUnitIcon(Action<Sprite> dst, int masterNo)
        {
            // The master record is looked up first and its icon path sent to the path overload.
            var unit = masterDataManager.unit.Find(masterNo);
            return LoadUnitIcon(dst, unit.icon);
        }

        /// <summary>
        /// ユニットアイコン読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="iconPath">アイコン画像ファイル</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadUnitIcon(Action<Sprite> dst, string iconPath)
        {
            // Unit icons are fetched remotely from the common image path rather than from local
            // resources.
            return Load.LoadSpriteFromRemote(dst, Environment.Path.CommonImagePath(iconPath));
        }

        /// <summary>
        /// 魔法アイコン読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="masterNo">マスターNo</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadMagicIcon(Action<Sprite> dst, int masterNo)
        {
            var magicCard = masterDataManager.magicCard.Find(masterNo);
            return LoadMagicIcon(dst, magicCard.icon);
        }

        /// <summary>
        /// 魔法アイコン読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="iconPath">アイコン画像ファイル</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadMagicIcon(Action<Sprite> dst, string iconPath)
        {
            // The directory and file name are joined with PathExtension.Combine.
            return Load.LoadSpriteFromLocalResource(dst, PathExtension.Combine(Environment.Path.magicIconDirectory, iconPath));
        }

        /// <summary>
        /// 魔法カードアイコン読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="masterNo">マスターNo</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadMagicCardIcon(Action<Sprite> dst, int masterNo)
        {
            var magicCard = masterDataManager.magicCard.Find(masterNo);
            return LoadMagicCardIcon(dst, magicCard.card_icon);
        }

        /// <summary>
        /// 魔法カードアイコン読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="cardIconPath">カードアイコン画像ファイル</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadMagicCardIcon(Action<Sprite> dst, string cardIconPath)
        {
            // Card icons use a directory of their own, separate from the plain magic icons.
            return Load.LoadSpriteFromLocalResource(dst, PathExtension.Combine(Environment.Path.magicCardIconDirectory, cardIconPath));
        }

        /// <summary>
        /// スキルアイコン読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="masterNo">マスターNo</param>
        /// <param name="level">スキルのレベル</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadSkillIcon(Action<Sprite> dst, int masterNo, int level)
        {
            var skill = masterDataManager.skill.Find(masterNo, level);
            return LoadSkillIcon(dst, skill.icon);
        }
        
        /// <summary>
        /// スキルアイコン読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="iconPath">アイコン画像ファイル</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadSkillIcon(Action<Sprite> dst, string iconPath)
        {
            // Joined by plain concatenation, unlike the Combine used for magic icons, so the
            // directory value has to supply any separator.
            return Load.LoadSpriteFromLocalResource(dst, Environment.Path.skillIconDirectoryPath + iconPath);
        }

        /// <summary>
        /// ユニット画像読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="masterNo">マスターNo</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadUnitImage(Action<Sprite> dst, int masterNo)
        {
            var unit = masterDataManager.unit.Find(masterNo);
            // Uses the record's image field, not its icon field.
            return LoadUnitImage(dst, unit.image);
        }

        /// <summary>
        /// ユニット画像読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="imagePath">画像ファイル</param>
        /// <returns>コルーチン</returns>
        public static Coroutine LoadUnitImage(Action<Sprite> dst, string imagePath)
        {
            // Remote load from the same common image path as unit icons.
            return Load.LoadSpriteFromRemote(dst, Environment.Path.CommonImagePath(imagePath));
        }
    }
}
