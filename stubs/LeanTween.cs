// Stand-in for LeanTween: linear tweens, advanced each frame by an updater object that LeanTween
// makes in the running scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
	public GameObject target;
	public float from;
	public float to;
	public float time;
	public float delay;
	public float passed;
	public Action<float> onUpdate;

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}
}

public class LeanTween : MonoBehaviour
{
	static List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween updater;

	static LTDescr Add(GameObject target, float from, float to, float time, Action<float> onUpdate)
	{
		if(updater == null)
		{
			// Unlike LeanTween, whose updater survives scene loads, this updater is a scene root
			// that the next load destroys; tweens still pending then are dropped when the next
			// tween is made.
			tweens.Clear();
			updater = new GameObject("LeanTween").AddComponent<LeanTween>();
		}
		LTDescr tween = new LTDescr { target = target, from = from, to = to, time = time, onUpdate = onUpdate };
		tweens.Add(tween);
		return tween;
	}

	// Starts from wherever the object stands when the delay ends.
	public static LTDescr moveLocalX(GameObject target, float to, float time)
	{
		return Add(target, float.NaN, to, time, delegate(float x)
		{
			Vector3 position = target.transform.localPosition;
			position.x = x;
			target.transform.localPosition = position;
		});
	}

	public static LTDescr value(GameObject target, Action<float> onUpdate, float from, float to, float time)
	{
		return Add(target, from, to, time, onUpdate);
	}

	public static void cancel(GameObject target)
	{
		tweens.RemoveAll(delegate(LTDescr tween) { return tween.target == target; });
	}

	void Update()
	{
		foreach(LTDescr tween in tweens.ToArray())
		{
			tween.passed += Time.deltaTime;
			if(tween.passed < tween.delay)
			{
				continue;
			}
			if(float.IsNaN(tween.from))
			{
				tween.from = tween.target.transform.localPosition.x;
			}
			float part = tween.time > 0 ? Math.Min(1, (tween.passed - tween.delay) / tween.time) : 1;
			tween.onUpdate(tween.from + (tween.to - tween.from) * part);
			if(part >= 1)
			{
				tweens.Remove(tween);
			}
		}
	}
}
