/*
 * Tracks virtual controller input as a current and previous bitmask of skill buttons plus a
 * movement axis. Setters change only the current mask, and InputUpdate copies it into the previous
 * one, so the on, off and press queries detect edges by comparing the two. Reading queries before
 * calling InputUpdate each frame keeps edges visible for one frame.
 */
using UnityEngine;
namespace ZENVITEC
{
	/// <summary> 仮想入力値設定 </summary>
	public class VirtualInputSetter
	{
		public VirtualInputSetter() { Reset(); }
		/// <summary> スキルボタンビットマスク(同時押し処理用にボタンごとに別のビットを割り当てる) </summary>
		protected static readonly uint[] ButtonBitMask =
		{
			0x00000001,0x00000002,0x00000004,0x00000008,0x00000010,0x00000020,0x00000040,0x00000080,0x00000100,0x00000200,0x80000000,
		};
		protected uint skillNow { get; set; }
		protected uint skillBefore { get; set; }
		protected Vector2 moveAxis { get; set; }
		public virtual void Reset()
		{
			skillNow = 0;
			skillBefore = 0;
			moveAxis = Vector2.zero;
		}
		/// <summary>
		/// inNo indexes ButtonBitMask, so only 0 to 10 are valid.
		/// </summary>
		public bool IsSkillOn(int inNo) { return (skillNow & ButtonBitMask[inNo]) > 0 && (skillBefore & ButtonBitMask[inNo]) == 0; }
		public bool IsSkillOff(int inNo) { return (skillNow & ButtonBitMask[inNo]) == 0 && (skillBefore & ButtonBitMask[inNo]) > 0; }
		public bool IsSkillPress(int inNo) { return (skillNow & ButtonBitMask[inNo]) > 0 && (skillBefore & ButtonBitMask[inNo]) > 0; }
		public Vector2 GetMoveAxis()
		{
			// Longer vectors such as (1,1) become length 1; shorter ones keep their analog size.
			if (moveAxis.sqrMagnitude > 1f) return moveAxis.normalized;
			else return moveAxis;
		}

		public virtual void SetSkillOn(int inNo) { skillNow |= ButtonBitMask[inNo]; }
		/// <summary>
		/// Subtracting only when the bit is set keeps other buttons' bits intact.
		/// </summary>
		public virtual void SetSkillOff(int inNo) { if ((skillNow & ButtonBitMask[inNo]) > 0) skillNow -= ButtonBitMask[inNo]; }
		public virtual void SetMoveAxis(Vector2 axis) { moveAxis = axis; }
		public virtual void InputUpdate() { skillBefore = skillNow; }
	}
}
