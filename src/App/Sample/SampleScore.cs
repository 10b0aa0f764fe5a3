using System;
using UniRx;
using UnityEngine;

namespace UnityGame.App.Sample
{
	/// <summary>
	/// A score that goes up by one every _Interval seconds.
	/// </summary>
	public class SampleScore : MonoBehaviour, IObservableScore
	{
		[SerializeField] private float _Interval = 0.1f;

		private ReactiveProperty<int> _Score = new ReactiveProperty<int>(0);
		private float _Timer;

		private void Update()
		{
			_Timer += Time.deltaTime;
			float interval = Mathf.Max(_Interval, 0.01f);
			while (_Timer >= interval)
			{
				_Timer -= interval;
				_Score.Value++;
			}
		}

		public IObservable<int> GetScore()
		{
			return _Score;
		}
	}
}
