using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
  /// <summary>
  /// Widget holder for the player summary block: name, level, experience text and gauge, gold, gem,
  /// guild name and trophies. Each battle menu owns one.
  /// </summary>
  public class BattleUserInfoControl :
    SolnemexBehaviour,
    IDesignScript
  {
    [SerializeField] private Text _level;
    [SerializeField] private Text _exp;
    /// <summary>
    /// Image whose fillAmount shows experience progress, set from a 0..1 scale by the controller.
    /// </summary>
    [SerializeField] private Image _expGauge;
    [SerializeField] private Text _gold;
    /// <summary>
    /// The controller always writes "0" here.
    /// </summary>
    [SerializeField] private Text _gem;
    /// <summary>
    /// Nothing in the controller writes the guild name.
    /// </summary>
    [SerializeField] private Text _guildName;
    [SerializeField] private Text _userName;
    [SerializeField] private Text _trophy;

    public virtual Text level
    {
      get { return _level; }
      set { _level = value; }
    }

    public virtual Text exp
    {
      get { return _exp; }
      set { _exp = value; }
    }

    public virtual Image expGauge
    {
      get { return _expGauge; }
      set { _expGauge = value; }
    }

    public virtual Text gold
    {
      get { return _gold; }
      set { _gold = value; }
    }

    public virtual Text gem
    {
      get { return _gem; }
      set { _gem = value; }
    }

    public virtual Text guildName
    {
      get { return _guildName; }
      set { _guildName = value; }
    }

    public virtual Text userName
    {
      get { return _userName; }
      set { _userName = value; }
    }

    public virtual Text trophy
    {
      get { return _trophy; }
      set { _trophy = value; }
    }
  }
}
