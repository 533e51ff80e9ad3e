/*
 * Enumerations for value counters, task lifecycle states, and tween looping, play direction and
 * pointer triggers.
 */
namespace Solnemex
{
	public enum ValueCounterStyle : int {
		Linearly = 0,
		Loop = 1,
	}
}

namespace Solnemex.Task
{
	public enum TaskState : int {
		/// <summary>
		/// ReserveMin (-99) and ReserveMax (99) bound the range. Error (-98) lies below Unknown
		/// (0), and the ordinary states run from 1 to 5.
		/// </summary>
		ReserveMin = -99,
		Error = -98,
		Unknown = 0,
		Wait = 1,
		Run = 2,
		Stop = 3,
		Cancel = 4,
		Finish = 5,
		ReserveMax = 99,
	}
}

namespace Solnemex.Tween
{
	public enum LoopStyleType : int {
		Once = 0,
		Loop = 1,
		PingPong = 2,
	}

	public enum PlayDirectionType : int {
		Reverse = -1,
		Forward = 1,
	}

	public enum TriggerType : int {
		OnPointerEnter = 0,
		OnPointerDown = 1,
		OnPointerClick = 2,
		OnPointerUp = 3,
		OnPointerExit = 4,
	}
}
