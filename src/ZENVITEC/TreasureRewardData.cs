namespace ZENVITEC {
/// <summary>
/// 宝箱報酬
/// </summary>
public sealed class TreasureRewardData
{
	public int type; // 報酬種別  1:ゴールド 2:ユニット 3.魔法
	public int masterId; // マスターID  type=1:0 type=2時:ユニット ID type=3:魔法ID
	public int addValue; // 加算される値
	public int resultValue;		// 加算されたあとの値
	public int isNew;			// 新規取得した２：新規　１:生成

	/// <summary>
	/// Every field starts at 0, which matches none of the listed reward types or new flags.
	/// </summary>
	public TreasureRewardData()
	{
		type = 0;
		masterId = 0;
		addValue = 0;
		resultValue = 0;
		isNew = 0;
	}
}
}
