/*
 * Gives a yield instruction that never waits and an enumerator that ends immediately.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Nullチェック用コルーチン.
/// </summary>
public class NullCoroutine : CustomYieldInstruction
{
	public NullCoroutine()
	{
	}

	static public IEnumerator nullEnumerator()
	{
		yield break;
	}

	public override bool keepWaiting
	{
		get
		{
			// False means a coroutine yielding this instance resumes without waiting.
			return false;
		}
	}
}
