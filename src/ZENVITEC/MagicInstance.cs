/*
 * Tracks a card's use cycle: StartMagic spends one use when Ready, then the card cools down or is
 * locked once no uses remain; UpdateState advances the cooldown until it returns to Ready.
 */
using UnityEngine;

namespace ZENVITEC
{
	public class MagicInstance : MagicCardData
	{
		public MagicInstance (Data.MagicCard master, Data.MagicCardLevel levelMaster) : base(master, levelMaster)
		{
		}

		public MagicInstance (MagicState lockState) : base(lockState)
		{
		}

		public virtual bool StartMagic ()
		{
			if (state != MagicState.Ready) {
				return false;
			}
			StartCoolTime ();

			return true;
		}

		protected virtual void StartCoolTime ()
		{
			// With one use left, this drops remainNum to 0, so the card goes to Forbid and never
			// cools.
			remainNum--;

			if (remainNum > 0) {
				state = MagicState.Cool;
				coolTimer = 0;
			} else {
				state = MagicState.Forbid;
			}
		}

		protected virtual void DoCoolTime ()
		{
			// Unscaled time keeps the cooldown running even when Time.timeScale is paused or
			// slowed.
			coolTimer += Time.unscaledDeltaTime;

			if (coolTimer >= coolDuration) {
				EndCoolTime ();
			}
		}

		protected virtual void EndCoolTime ()
		{
			state = MagicState.Ready;
		}

		public virtual void UpdateState ()
		{
			switch (state) {
				case MagicState.Cool:
					DoCoolTime ();
					break;
				case MagicState.Appear:
					break;
			}
		}
	}
}
