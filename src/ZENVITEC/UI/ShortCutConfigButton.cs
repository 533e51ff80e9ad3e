using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
  /// <summary>
  /// Inspector references for one in-battle shortcut button and the icon of the skill placed on it.
  /// </summary>
  public class ShortCutConfigButton: Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
  {
    //バトル中のスキルビュー呼び出しボタン
    [SerializeField] Button _shortCutButton;
    public virtual Button shortCutButton{ get { return _shortCutButton; } set { _shortCutButton = value; } }
    //配置したスキルのアイコン
    [SerializeField] Image _skillImage;
    public virtual Image skillImage{ get { return _skillImage; } set { _skillImage = value; } }
  }
  
}
