/*
 * KTween keeps one static list of running tweens, stepped each frame by a hidden Runner component
 * created the first time a tween or timer is added. Vector3To and ColorTo wrap an interpolation in
 * a KTweenNodule whose callback receives the eased fraction. The runner steps every nodule by
 * Time.deltaTime, drops those that report they are over, then steps KTimer. Ease maps a fraction
 * through the named curve, and each IN_OUT curve is built from its IN curve by InOut.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Tweens of vectors and colours. A runner in the scene advances every tween and timer each frame
/// by Time.deltaTime, whatever state is current.
/// </summary>
public class KTween
{
	static readonly List<KTweenNodule> _nodules = new List<KTweenNodule>();
	static GameObject _runner;

	public static KTweenNodule Vector3To(Vector3 p_from, Vector3 p_to, float p_duration, KTweenEase p_ease, Action<Vector3> p_onUpdate)
	{
		return Add(new KTweenNodule(p_duration, p_ease, (float p_t) => {
			// At 1, the target is passed as it is, so the last update lands exactly on p_to
			// without rounding drift. Curves such as BACK, ELASTIC and SPRING return values
			// outside 0 to 1 along the way, so the value can pass beyond either end.
			p_onUpdate(p_t == 1f ? p_to : p_from + (p_to - p_from) * p_t);
		}));
	}

	public static KTweenNodule ColorTo(Color p_from, Color p_to, float p_duration, KTweenEase p_ease, Action<Color> p_onUpdate)
	{
		return Add(new KTweenNodule(p_duration, p_ease, (float p_t) => {
			// All four channels are interpolated, alpha included, so ColorTo can also fade.
			p_onUpdate(p_t == 1f ? p_to : new Color(p_from.r + (p_to.r - p_from.r) * p_t, p_from.g + (p_to.g - p_from.g) * p_t,
			                                        p_from.b + (p_to.b - p_from.b) * p_t, p_from.a + (p_to.a - p_from.a) * p_t));
		}));
	}

	static KTweenNodule Add(KTweenNodule p_nodule)
	{
		StartRunner();
		_nodules.Add(p_nodule);
		return p_nodule;
	}

	public static void StartRunner()
	{
		// After the runner has been destroyed, Unity's == null is true, so the next tween creates
		// a fresh runner.
		if (_runner == null)
		{
			_runner = new GameObject("KTweenRunner", typeof(Runner));
		}
	}

	/// <summary>The runner belongs to the scene: loading another ends the scene's tweens and timers.</summary>
	class Runner : MonoBehaviour
	{
		void OnDestroy()
		{
			_nodules.Clear();
			KTimer.Clear();
		}

		void Update()
		{
			// The loop runs over a copy of the list, so an onFinished callback that starts a new
			// tween does not disturb it. The new tween only moves on a later frame.
			foreach (KTweenNodule nodule in _nodules.ToArray())
			{
				if (!nodule.KUpdate(Time.deltaTime))
				{
					_nodules.Remove(nodule);
				}
			}
			KTimer.KUpdate(Time.deltaTime);
		}
	}

	/// <summary>The named curve at p_t in [0, 1]: 0 at the start, 1 at the end.</summary>
	public static float Ease(KTweenEase p_ease, float p_t)
	{
		float t = p_t;
		switch (p_ease)
		{
			case KTweenEase.SPRING:
				// At t = 0 this gives 0. At t = 1 the sine term is multiplied by 0 and the last
				// factor is 1, so it gives 1.
				return (float)((Math.Sin(t * Math.PI * (0.2 + 2.5 * t * t * t)) * Math.Pow(1 - t, 2.2) + t) * (1 + 1.2 * (1 - t)));
			case KTweenEase.QUAD_IN: return t * t;
			case KTweenEase.QUAD_OUT: return 1 - (1 - t) * (1 - t);
			case KTweenEase.QUAD_IN_OUT: return InOut(KTweenEase.QUAD_IN, t);
			case KTweenEase.CUBIC_IN: return t * t * t;
			case KTweenEase.CUBIC_OUT: return 1 - Ease(KTweenEase.CUBIC_IN, 1 - t);
			case KTweenEase.CUBIC_IN_OUT: return InOut(KTweenEase.CUBIC_IN, t);
			case KTweenEase.QUART_IN: return t * t * t * t;
			case KTweenEase.QUART_OUT: return 1 - Ease(KTweenEase.QUART_IN, 1 - t);
			case KTweenEase.QUART_IN_OUT: return InOut(KTweenEase.QUART_IN, t);
			case KTweenEase.QUINT_IN: return t * t * t * t * t;
			case KTweenEase.QUINT_OUT: return 1 - Ease(KTweenEase.QUINT_IN, 1 - t);
			case KTweenEase.QUINT_IN_OUT: return InOut(KTweenEase.QUINT_IN, t);
			case KTweenEase.SINE_IN: return (float)(1 - Math.Cos(t * Math.PI / 2));
			case KTweenEase.SINE_OUT: return (float)Math.Sin(t * Math.PI / 2);
			case KTweenEase.SINE_IN_OUT: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
			// This case needs its own check because 2^(10·0 - 10) is about 0.000977, not 0.
			case KTweenEase.EXPO_IN: return t == 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
			case KTweenEase.EXPO_OUT: return 1 - Ease(KTweenEase.EXPO_IN, 1 - t);
			case KTweenEase.EXPO_IN_OUT: return InOut(KTweenEase.EXPO_IN, t);
			case KTweenEase.CIRC_IN: return (float)(1 - Math.Sqrt(1 - t * t));
			case KTweenEase.CIRC_OUT: return 1 - Ease(KTweenEase.CIRC_IN, 1 - t);
			case KTweenEase.CIRC_IN_OUT: return InOut(KTweenEase.CIRC_IN, t);
			// The curve ends at 1 because 2.70158 - 1.70158 = 1. It first dips below 0: at t = 0.5
			// it gives about -0.088.
			case KTweenEase.BACK_IN: return t * t * (2.70158f * t - 1.70158f);
			case KTweenEase.BACK_OUT: return 1 - Ease(KTweenEase.BACK_IN, 1 - t);
			case KTweenEase.BACK_IN_OUT: return InOut(KTweenEase.BACK_IN, t);
			case KTweenEase.BOUNCE_OUT:
				// Four parabola pieces form the bounces. For example, t = 0.2 falls in the first
				// piece and gives 7.5625·0.04 = 0.3025.
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case KTweenEase.BOUNCE_IN: return 1 - Ease(KTweenEase.BOUNCE_OUT, 1 - t);
			case KTweenEase.ELASTIC_IN:
				// The ends are returned as they are, so the curve gives exactly 0 and 1 there.
				return t == 0 || t == 1 ? t : (float)(-Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
			case KTweenEase.ELASTIC_OUT: return 1 - Ease(KTweenEase.ELASTIC_IN, 1 - t);
			case KTweenEase.ELASTIC_IN_OUT: return InOut(KTweenEase.ELASTIC_IN, t);
			default: return t;
		}
	}

	/// <summary>The in-curve over the first half, mirrored over the second.</summary>
	static float InOut(KTweenEase p_in, float p_t)
	{
		// For QUAD, t = 0.25 gives Ease(0.5)/2 = 0.125, and t = 0.75 gives 1 - 0.125 = 0.875.
		return p_t < 0.5f ? Ease(p_in, p_t * 2) / 2 : 1 - Ease(p_in, (1 - p_t) * 2) / 2;
	}
}
