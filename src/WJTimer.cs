/*
 * Runs an action once after a delay in scaled seconds, as a coroutine on the given behaviour or,
 * by default, on the one passed to Initialize, which GameBase does in Awake.
 */
using System;
using System.Collections;
using UnityEngine;

public class WJTimer {

	private static MonoBehaviour behaviour;

	public static void Initialize (MonoBehaviour monoBehaviour) {
		WJTimer.behaviour = monoBehaviour;
	}

	public static Coroutine Schedule(float delay, System.Action task, MonoBehaviour monoBehaviour = null)
	{
		if (null == monoBehaviour)
		{
			monoBehaviour = behaviour;
		}
		return monoBehaviour.StartCoroutine(DoTask(task, delay));
	}

	private static IEnumerator DoTask(System.Action task, float delay)
	{
		yield return new WaitForSeconds(delay);
		task();
	}
}
