using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
  /// <summary>
  /// Inspector references for one skill or magic card row: name, icon, level and exp display, and
  /// the level-up controls.
  /// </summary>
  public class SkillInfoMenu: Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
  {
    //スキル名
    [SerializeField] Text _skillName;
    public virtual Text skillName
    {
      get { return _skillName; }
      set { _skillName = value; }
    }
    //スキル説明
    [SerializeField] Text _description;
    public virtual Text description
    {
      get { return _description; }
      set { _description = value; }
    }
    //スキルボタン
    [SerializeField] Button _skillButton;
    public virtual Button skillButton
    {
      get { return _skillButton; }
      set { _skillButton = value; }
    }
    //スキルのアイコン
    [SerializeField] Image _skillIcon;
    public virtual Image skillIcon
    {
      get { return _skillIcon; }
      set { _skillIcon = value; }
    }
    //NEWのアイコンオブジェクト
    [SerializeField] GameObject _newIcon;
    public virtual GameObject newIcon
    {
      get { return _newIcon; }
      set { _newIcon = value; }
    }
    //マジックのレベルが上がっている時のオブジェクト
    [SerializeField] GameObject _levelUp;
    /// <summary>
    /// levelUp and unlevelUp are the two display states for whether the magic has levelled up.
    /// </summary>
    public virtual GameObject levelUp
    {
      get { return _levelUp; }
      set { _levelUp = value; }
    }
    //マジックのレベルが上がっていない時のオブジェクト
    [SerializeField] GameObject _unlevelUp;
    public virtual GameObject unlevelUp
    {
      get { return _unlevelUp; }
      set { _unlevelUp = value; }
    }
    //マジックのレベル
    [SerializeField] Text _level;
    public virtual Text level
    {
      get { return _level; }
      set { _level = value; }
    }
    //マジックの経験値
    [SerializeField] Text _exp;
    public virtual Text exp
    {
      get { return _exp; }
      set { _exp = value; }
    }
    //マジックの経験値ゲージ
    [SerializeField] Image _expGauge;
    public virtual Image expGauge
    {
      get { return _expGauge; }
      set { _expGauge = value; }
    }
    //レベルアップボタン　
    [SerializeField] Button _levelUpButton;
    public virtual Button levelUpButton
    {
      get { return _levelUpButton; }
      set { _levelUpButton = value; }
    }
    //ボタン切り替えのオブジェクト
    [SerializeField] GameObject _buttonLevelUp;
    /// <summary>
    /// buttonLevelUp and buttonUnLevelUp are the two button states that are switched between.
    /// </summary>
    public virtual GameObject buttonLevelUp
    {
      get { return _buttonLevelUp; }
      set { _buttonLevelUp = value; }
    }
    //ボタン切り替えのオブジェクト
    [SerializeField] GameObject _buttonUnLevelUp;
    public virtual GameObject buttonUnLevelUp
    {
      get { return _buttonUnLevelUp; }
      set { _buttonUnLevelUp = value; }
    }
    //レベルアップ不可能のテキスト 
    [SerializeField] Text _countStopText;
    public virtual Text countStopText
    {
      get { return _countStopText; }
      set { _countStopText = value; }
    }
    //レベルアップに必要な背番号の量
      [SerializeField] Text _soul;
    public virtual Text soul
    {
      get { return _soul; }
      set { _soul = value; }
    }
    //レベルアップに必要な情報を取るエリア
    [SerializeField] RectTransform _skillStatusArea;
    public virtual RectTransform skillStatusArea
    {
      get { return _skillStatusArea; }
      set { _skillStatusArea = value; }
    }
  //レベルアップの時に使用するアニメーションをするアイコン
    [SerializeField] Image _animationIcon;
    public virtual Image animationIcon
    {
      get { return _animationIcon; }
      set { _animationIcon = value; }
    }
  //レベルアップ演出のアニメーション
    [SerializeField] Animator[] _levelUpAnimation;
    /// <summary>
    /// An array, so a level-up effect can drive more than one animator.
    /// </summary>
    public virtual Animator[] levelUpAnimation
    {
      get { return _levelUpAnimation; }
      set { _levelUpAnimation = value; }
    }
//鍵のマークの背景
    [SerializeField] GameObject _lockImage;
    public virtual GameObject lockImage
    {
      get { return _lockImage; }
      set { _lockImage = value; }
    }
//鍵のマークの背景
    [SerializeField] GameObject _unLevelUpImage;
    public virtual GameObject unLevelUpImage
    {
      get { return _unLevelUpImage; }
      set { _unLevelUpImage = value; }
    }
//Soulと書かれているオブジェクト
    [SerializeField] GameObject _soulObject;
    public virtual GameObject soulObject
    {
      get { return _soulObject; }
      set { _soulObject = value; }
    }
    //レベルアップに関するボタンオブジェクト
    [SerializeField] GameObject _levelUpButtonArea;
    public virtual GameObject levelUpButtonArea
    {
      get { return _levelUpButtonArea; }
      set { _levelUpButtonArea = value; }
    }
    //レベルアップの経験値ゲージ
    [SerializeField] GameObject _levelGageArea;
    public virtual GameObject levelGageArea
    {
      get { return _levelGageArea; }
      set { _levelGageArea = value; }
    }
    //SP消費のテキスト
    [SerializeField] Text _spText;
    public virtual Text spText
    {
      get { return _spText; }
      set { _spText = value; }
    }
  }
}
