using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	/// <summary>
	/// 試しページ
	/// ObservableのWhereで条件
	/// </summary>
	public class SamplePopup1 : UIBase
	{
		[SerializeField]
		private GameObject _SampleUI;

		// Use this for initialization
		private void Start()
		{
			Text score = _UI.FindEx("TextScore").GetText();

			// IObservableScore
			_SampleUI.GetComponent<IObservableScore>().GetScore().Where(_ => _UI.activeSelf)
				.Subscribe(d =>
				{
					score.text = $"{d}";
				});
		}

		// Update is called once per frame
		private void Update()
		{
		}
	}
}
