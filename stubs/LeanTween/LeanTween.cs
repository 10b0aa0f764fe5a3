// Stand-in for the LeanTween tweening library (LeanTween, LTDescr); tweens step at EngineLoop.BeforeUpdate by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
	private const float Eps = 1e-4f;
	internal readonly GameObject _GameObject;
	private readonly float _Time;
	private readonly Func<Action<float>> _Begin; // takes start values, gives the setter of eased 0..1
	private Action<float> _Apply;
	private float _Delay, _Passed;
	private int _Legs = 1; // ping-pong: there and back count as two legs; 0 = forever
	private Func<float, float> _Ease = t => t;
	private Action _OnStart, _OnComplete;
	internal Action<float> _OnUpdate;
	internal bool _Done;

	internal LTDescr(GameObject gameObject, float time, Func<Action<float>> begin)
	{
		_GameObject = gameObject;
		_Time = time;
		_Begin = begin;
	}

	public LTDescr setDelay(float delay) { _Delay = delay; return this; }
	public LTDescr setEaseOutQuart() { _Ease = t => 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t); return this; }
	// There and back `loops` times (loops <= 0: forever).
	public LTDescr setLoopPingPong(int loops = -1) { _Legs = loops > 0 ? loops * 2 : 0; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { _OnUpdate = onUpdate; return this; }
	public LTDescr setOnStart(Action onStart) { _OnStart = onStart; return this; }
	public LTDescr setOnComplete(Action onComplete) { _OnComplete = onComplete; return this; }

	// At the end: final value, _Done, onComplete.
	internal void Step(float dt)
	{
		_Passed += dt;
		if (_Passed < _Delay - Eps) return;
		if (_Apply == null)
		{
			_Apply = _Begin();
			_OnStart?.Invoke();
			if (_Done) return;
		}
		float run = _Passed - _Delay + Eps; // Eps: a sum of frame times may fall a hair short
		int leg = _Time > 0f ? (int)(run / _Time) : int.MaxValue;
		bool end = _Time <= 0f || (_Legs > 0 && leg >= _Legs);
		if (end) leg = _Legs - 1;
		float t = end ? 1f : Math.Min((run - leg * _Time) / _Time, 1f);
		if (leg % 2 == 1) t = 1f - t;
		_Apply(_Ease(t));
		if (!end) return;
		_Done = true;
		_OnComplete?.Invoke();
	}
}

public static class LeanTween
{
	private static List<LTDescr> _Tweens = new List<LTDescr>();

	private static LTDescr Add(GameObject go, float time, Func<Action<float>> begin)
	{
		var d = new LTDescr(go, time, begin);
		EngineLoop.BeforeUpdate -= Tick;
		EngineLoop.BeforeUpdate += Tick;
		_Tweens.Add(d);
		return d;
	}

	private static void Tick()
	{
		float dt = Time.deltaTime;
		foreach (var d in _Tweens.ToArray())
		{
			if (d._GameObject == null) d._Done = true; // its object was destroyed
			if (!d._Done) d.Step(dt);
		}
		_Tweens.RemoveAll(d => d._Done);
	}

	private static float Lerp(float a, float b, float t) => a + (b - a) * t;

	private static LTDescr Axis(GameObject go, float to, float time, Func<float> get, Action<float> set) =>
		Add(go, time, () => { float from = get(); return t => set(Lerp(from, to, t)); });

	private static LTDescr V3(GameObject go, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set) =>
		Add(go, time, () => { var from = get(); return t => set(from + (to - from) * t); });

	// onUpdate gets the value.
	public static LTDescr value(GameObject go, float from, float to, float time)
	{
		LTDescr d = null;
		return d = Add(go, time, () => t => d._OnUpdate?.Invoke(Lerp(from, to, t)));
	}

	public static LTDescr move(GameObject go, Vector3 to, float time) =>
		V3(go, to, time, () => go.transform.position, v => go.transform.position = v);

	// Keeps the object's z.
	public static LTDescr move(GameObject go, Vector2 to, float time) =>
		move(go, new Vector3(to.x, to.y, go.transform.position.z), time);

	public static LTDescr moveX(GameObject go, float to, float time) =>
		Axis(go, to, time, () => go.transform.position.x, x => { var p = go.transform.position; p.x = x; go.transform.position = p; });

	public static LTDescr moveY(GameObject go, float to, float time) =>
		Axis(go, to, time, () => go.transform.position.y, y => { var p = go.transform.position; p.y = y; go.transform.position = p; });

	// On a RectTransform: the anchored position.
	public static LTDescr moveX(RectTransform rt, float to, float time) =>
		Axis(rt.gameObject, to, time, () => rt.anchoredPosition.x, x => { var p = rt.anchoredPosition; p.x = x; rt.anchoredPosition = p; });

	public static LTDescr moveY(RectTransform rt, float to, float time) =>
		Axis(rt.gameObject, to, time, () => rt.anchoredPosition.y, y => { var p = rt.anchoredPosition; p.y = y; rt.anchoredPosition = p; });

	public static LTDescr scale(GameObject go, Vector3 to, float time) =>
		V3(go, to, time, () => go.transform.localScale, v => go.transform.localScale = v);

	// The color alpha of every Graphic (Image, Text, ...) on the object and its children.
	public static LTDescr alpha(RectTransform rt, float to, float time) =>
		Add(rt.gameObject, time, () =>
		{
			var gs = rt.GetComponentsInChildren<Graphic>();
			var from = Array.ConvertAll(gs, g => g.color.a);
			return t =>
			{
				for (int i = 0; i < gs.Length; i++)
				{
					if (gs[i] == null) continue;
					var c = gs[i].color;
					c.a = Lerp(from[i], to, t);
					gs[i].color = c;
				}
			};
		});

	// Stops the object's tweens without completing them.
	public static void cancel(GameObject go) => _Tweens.RemoveAll(d => d._Done |= ReferenceEquals(d._GameObject, go));
}
