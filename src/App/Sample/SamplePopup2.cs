using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	public class SamplePopup2 : UIBase
	{
		/// <summary>
		/// This popup opens with no background mask.
		/// </summary>
		public override bool IsBgMask => false;
		// Use this for initialization
		private void Start()
		{
		}

		// Update is called once per frame
		private void Update()
		{
		}
	}
}
