/*
 * A three-step collision state, a single Update contract, and four UI animation directions.
 */
namespace ZENVITEC
{
	public enum CollisionState : int {
		Wait = 0,
		Active = 1,
		Finished = 2,
	}

	public interface IUpdate {
		void Update();
	}
}

namespace ZENVITEC.UI
{
	public enum AnimationDirection : int {
		Left = 0,
		Right = 1,
		Top = 2,
		Bottom = 3,
	}
}
