using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
  /// <summary>
  /// Inspector references that describe one set magic card's effect, cast time and set position
  /// marker.
  /// </summary>
  public class SetMagicCard : Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
  {
    //ボタン押下時のアイコン
    [SerializeField] Image _effectIcon;
    public virtual Image effectIcon { get { return _effectIcon; } set { _effectIcon = value; } }
    //アイコンが表すテキストオブジェクト
    [SerializeField] Text _effectText;
    public virtual Text effectText { get { return _effectText; } set { _effectText = value; } }
    //　effectがキャストタイムだった時使用される時間アイコン
    [SerializeField] Image _timeIcon;
    /// <summary>
    /// The time icon and time text are used when the effect is a cast time.
    /// </summary>
    public virtual Image timeIcon { get { return _timeIcon; } set { _timeIcon = value; } }
    //　effectがキャストタイムだった時使用される時間量
    [SerializeField] Text _timeText;
    public virtual Text timeText { get { return _timeText; } set { _timeText = value; } }
    //　effectが設置型攻撃だった時魔方陣の位置戦闘に時間量
    [SerializeField] GameObject _magiccardSetPos;
    public virtual GameObject magiccardSetPos { get { return _magiccardSetPos; } set { _magiccardSetPos = value; } }
  }
}
