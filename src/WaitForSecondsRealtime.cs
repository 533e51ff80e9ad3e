/*
 * A yield instruction that keeps a coroutine waiting until real time since startup passes a
 * deadline fixed at construction, so Time.timeScale does not stretch the wait.
 */
using UnityEngine;

/// <summary>
/// 時間待機。
/// </summary>
public class WaitForSecondsRealTime : CustomYieldInstruction
{
	private float _waitTime;
	protected virtual float waitTime { get { return this._waitTime; } set { this._waitTime = value; } }
	public override bool keepWaiting
	{
		get { return Time.realtimeSinceStartup <= this.waitTime; }
	}

	public WaitForSecondsRealTime(float seconds)
	{
		this.waitTime = Time.realtimeSinceStartup + seconds;
	}
}
