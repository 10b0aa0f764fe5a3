/*
 * Popup with zero animation time and no background mask; Start and Update are empty.
 */
using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	public class SamplePopupAd : UIBase
	{
		protected override float AnimSec => 0.0f;
		public override bool IsBgMask => false;

		private void Start()
		{
		}

		private void Update()
		{
		}
	}
}
