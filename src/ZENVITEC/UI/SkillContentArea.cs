using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
  /// <summary>
  /// Inspector references for the scrolling skill area and its close button.
  /// </summary>
  public class SkillContentArea : Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
  {
    //ステータス全体を背景含めスクロールする領域
    [SerializeField] GameObject _skillContentArea;
    /// <summary>
    /// All properties are virtual wrappers around serialized fields, so a subclass can redirect
    /// them.
    /// </summary>
    public virtual GameObject skillContentArea
    {
      get { return _skillContentArea; }
      set { _skillContentArea = value; }
    }
    //スクロールバーのコン広転
    [SerializeField] ScrollRect _skillScrollRect;
    public virtual ScrollRect skillScrollRect
    {
      get { return _skillScrollRect; }
      set { _skillScrollRect = value; }
    }
    //内容でレクト強制Set
    [SerializeField] Solnemex.UI.ScrollRectRedirector _skillScrollRectRedirector;
    public virtual Solnemex.UI.ScrollRectRedirector skillScrollRectRedirector
    {
      get { return _skillScrollRectRedirector; }
      set { _skillScrollRectRedirector = value; }
    }
    //コンテンツ領域
    [SerializeField] RectTransform _contentRect;
    /// <summary>
    /// New rows created for this area are parented here.
    /// </summary>
    public virtual RectTransform contentRect
    {
      get { return _contentRect; }
      set { _contentRect = value; }
    }
    //現在の画面位置を示すマーク生成親
    [SerializeField] Image _scrollMark;
    public virtual Image scrollMark
    {
      get { return _scrollMark; }
      set { _scrollMark = value; }
    }
    //閉じるオブジェクト状
    [SerializeField] Button _closeButton;
    public virtual Button closeButton
    {
      get { return _closeButton; }
      set { _closeButton = value; }
    }
  }
}
