/*
 * Keeps a unit bound but marked standby and hidden, with no per-state update at all. Each frame it
 * only advances the module's timers and, if enabled, reports the unit's position to the battle
 * server at a fixed interval while idle.
 */
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC.Unit
{
    public class StandbyUnitController : UnitControllerAbstract
    {
        public StandbyUnitController(bool isSendPosition) : base()
        {
            this.isSendPosition = isSendPosition;

            this.prevSendPos = Vector3.zero;
            // Starting the timer at the interval means the first idle frame with nonzero elapsed
            // time already passes the check and sends.
            this.moveSendTimer = Environment.Unit.MoveSendIntervel;
        }

        #region 位置情報送信.
        public virtual float moveSendTimer { get; protected set; }
        public virtual Vector3 prevSendPos { get; protected set; }
        public virtual bool isSendPosition { get; set; }
        #endregion

        /// <summary> ユニットモジュールの接続 </summary>
        public override void BindModule(UnitModule module)
        {
            base.BindModule(module);

            module.skillController.SetupSkillController(false, false);

            // Must come after base.BindModule, which clears the standby flag and unhides the
            // module.
            module.isStandby = true;
            module.SetSystemHiding(true);
        }

        /// <summary> 更新処理 </summary>
        public override void Update()
        {   
            // 本体位置情報送信
            SendPosition();

            unitModule.UpdateCountTimer();
        }

        /// <summary> 位置情報送信 </summary>
        protected virtual void SendPosition()
        {
            if (!isSendPosition)
            {
                return;
            }

            if (UnitGameData.UnitState.Idle.CheckFlag(state))
            {
                // Unscaled time keeps the send interval independent of the game's time scale.
                this.moveSendTimer += Time.unscaledDeltaTime;

                if (moveSendTimer > Environment.Unit.MoveSendIntervel)
                {
                    this.moveSendTimer = 0;

                    // A send happens only when the position changed since the last one. Because
                    // prevSendPos starts at zero, a unit sitting exactly at the origin sends
                    // nothing until it moves.
                    if (prevSendPos != this.transform.position)
                    {
                        Context.BattleServerAPI.SendBattleMove(this.unitNo, this.transform.position);

                        prevSendPos = this.transform.position;
                    }
                }
            }
        }
    }
}
