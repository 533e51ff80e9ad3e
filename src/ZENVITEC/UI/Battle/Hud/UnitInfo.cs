/*
 * Drives one unit's HUD slot, showing its icon, two-digit level, life gauge and a mask. Initialize
 * binds the unit and slot index, refreshes the slot whenever the unit's module is rebound, and
 * makes the button raise onSwitchUnitRequest with the index. Every frame Update refreshes the
 * gauge and the dead-state mask. While the unit is dead, the mask's fill shows respawn progress.
 */
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Battle.Hud
{
    public class UnitInfo : Solnemex.SolnemexBehaviour
    {
        [SerializeField]
        Image _characterIcon;
        [SerializeField]
        Image _deathFrame;
        [SerializeField]
        Text _level;
        [SerializeField]
        Image _lifeGauge;
        [SerializeField]
        Image _mask;
        [SerializeField]
        Button _button;

        public Image characterIcon
        {
            get { return _characterIcon; }
        }

        public Image deathFrame
        {
            get { return _deathFrame; }
        }

        public Text level
        {
            get { return _level; }
        }

        public Image lifeGauge
        {
            get { return _lifeGauge; }
        }

        public Image mask
        {
            get { return _mask; }
        }

        public Button button
        {
            get { return _button; }
        }

        public int index { get; protected set; }

        public Unit.UnitControllerAbstract target { get; protected set; }

        public void Initialize(Unit.UnitControllerAbstract unit,int index)
        {
            // Update does nothing until this sets target.
            target = unit;
            this.index = index;

            unit.onRebindModule.AddListener(UpdateUnitInfo);

            // The lambda reads this.index when clicked, not when it is registered.
            button.onClick.AddListener(() => BattleSceneManager.instance.battleGameDataManager.onSwitchUnitRequest.Invoke(this.index));

            UpdateUnitInfo();
        }

        protected virtual void UpdateStatus(int currentHp, int maxHp)
        {
            // Example: hp 30 of 120 gives a fill of 0.25.
            lifeGauge.fillAmount = (float)currentHp / (float)maxHp;
            // The mask is shown only while the unit is dead.
            mask.enabled = target.state == UnitGameData.UnitState.Dead;
        }

        /// <summary>
        /// Matches the rebind event's parameter type; it ignores the argument and refreshes from
        /// the stored target.
        /// </summary>
        protected void UpdateUnitInfo(Unit.UnitControllerAbstract newTaget) => UpdateUnitInfo();

        protected void UpdateUnitInfo()
        {
            UpdateStatus(target.hp, target.unitStatus.MaxHp);
            // The "00" format pads to two digits, so 5 shows as "05"; 120 still shows as "120".
            level.text = target.unitStatus.Level.ToString("00");
            characterIcon.sprite = BattleSceneManager.instance.battleGameDataManager.GetUnitIconSprite(target.masterNo);
        }

        protected void UpdateRespawn(float current, float max)
        {
            // Example: respawnTimer 2 with respawnDuration 8 gives a fill of 0.75.
            mask.fillAmount = 1 - (current / max);
        }

        protected virtual void Update()
        {
            if (target.IsNull())
                return;

            //死亡中は復活までのゲージ
            if (target.state == UnitGameData.UnitState.Dead)
                UpdateRespawn(target.unitModule.respawnTimer, target.unitModule.respawnDuration);

            // Runs every frame whether or not the unit is dead.
            UpdateStatus(target.hp, target.unitStatus.MaxHp);
        }
    }
}
