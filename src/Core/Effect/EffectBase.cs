/*
 * Base for particle effects. On Awake it gathers its child particle systems and deactivates
 * itself. In each active frame it checks them, and once none is alive it invokes OnFinished and
 * deactivates again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Core.Effect
{
public abstract class EffectBase : MonoBehaviour
{	/// <summary>
	/// 終了イベント
	/// </summary>
	public UnityAction OnFinished { get; set; }

	protected List<ParticleSystem> _Particles = new List<ParticleSystem>();

	protected virtual void Awake()
	{
		_Particles = GetComponentsInChildren<ParticleSystem>().ToList();
		gameObject.SetActive(false);
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		var isAlive = false;
		_Particles.ForEach(p =>
		{
			if (p.IsAlive())
				isAlive = true;
		});
		// With no child particle systems, the effect finishes on its first active frame.
		if (isAlive) return;
		OnFinished?.Invoke();
		gameObject.SetActive(false);
	}
}
}
