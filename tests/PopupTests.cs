/*
 * Checks the popup system through the Sample scene: popups growing and shrinking, panels sliding,
 * the drag and swipe sprites, the review question chain, and the message popup's buttons and
 * reuse. Parts are found by path under UIManager's canvas, so inactive ones can still be checked.
 * Mid-animation checks step a few frames and accept any value strictly between the ends, while
 * "wait 0.5" lets an open or close finish. Message popups are opened directly through
 * UIManager.Show with a PopupParam wrapping MessagePopup's own parameters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Manager;
using UnityGame.App.Presenter;
using UnityGame.Core.UI;
using UnityGame.Utility;
using UnityHost;
using Xunit;
using static UnityGame.Tests.Harness;

namespace UnityGame.Tests
{
	public class PopupTests
	{
		[Fact]
		public void PopupOpensGrowingWithItsBackgroundsShowsTheScoreAndClosesShrinking()
		{
			Sample();
			Run("click Popup/SamplePopup1", "frames 3");
			// After three frames the scale must be partway between its start and 1.
			Assert.InRange(P("SamplePopup1/UI").transform.localScale.x, 0.01f, 0.99f);
			Assert.True(P("SamplePopup1/Bg").activeSelf && P("SamplePopup1/BgMask").activeSelf);
			Run("wait 0.5");
			Assert.Equal(1, P("SamplePopup1/UI").transform.localScale.x);
			// The score text must parse as a positive whole number.
			Assert.True(int.Parse(P("SamplePopup1/UI/TextScore").GetComponent<Text>().text) > 0);
			Run("click SamplePopup1/Close", "frames 3");
			Assert.InRange(P("SamplePopup1/UI").transform.localScale.x, 0.01f, 0.99f);
			Run("wait 0.5");
			// After closing, the content and both backgrounds are all inactive.
			Assert.False(P("SamplePopup1/UI").activeSelf || P("SamplePopup1/Bg").activeSelf || P("SamplePopup1/BgMask").activeSelf);
		}

		[Fact]
		public void SamplePanelsSlideInAndOutAndDragAndSwipeMoveTheirSprites()
		{
			Sample();
			Run("click Popup/SampleFill2", "frames 3");
			// Partway through a slide the panel is strictly inside 1 to 1079, neither at rest nor
			// at its far end.
			Assert.InRange(At("SampleFill2").x, 1, 1079);
			// This panel opens with no background.
			Assert.False(P("SampleFill2/Bg").activeSelf);
			Assert.Equal("native\nw:360\nh:640", P("SampleFill2/UI/TextScreen").GetComponent<Text>().text);
			Run("wait 0.2", "click SampleFill2/Close", "frames 3");
			Assert.InRange(At("SampleFill2").x, 1, 1079);
			Run("wait 0.2", "click Popup/SampleFill3", "frames 7");
			// Opening SampleFill3 closes SampleFill2 within seven frames.
			Assert.False(P("SampleFill2/UI").activeSelf);
			Assert.InRange(At("SampleFill3").y, 1, 1919);
			// SamplePopup2 is closed in the frame it is made and opened.
			Run("wait 0.2", "click Popup/SamplePopup2", "click SamplePopup2/Close", "click Popup/SamplePopupAd", "frames 1");
			// One frame later SampleFill3 is expected back at rest at zero, and SamplePopupAd
			// fully open at once, with no growing.
			Assert.Equal(Vector3.zero, At("SampleFill3"));
			Assert.True(P("SamplePopupAd/UI").activeSelf && P("SamplePopupAd/UI").transform.localScale.x == 1);
			Assert.False(P("SamplePopup2/BgMask").activeSelf || P("SamplePopupAd/BgMask").activeSelf);
			Run("wait 0.3");
			Assert.False(P("SamplePopup2/UI").activeSelf);

			var drag = Find("SampleDrag");
			Run("drag -0.5,2.5 0,2 0.5,1.5");
			// While dragged, the sprite is on layer 2, Unity's Ignore Raycast layer, with sorting
			// order 1.
			Assert.True(drag.transform.position == new Vector3(0, 1, 0) && drag.layer == 2 && drag.GetComponent<SpriteRenderer>().sortingOrder == 1);
			Run("frames 1");
			// One frame after release, layer and sorting order are both back to 0.
			Assert.True(drag.layer == 0 && drag.GetComponent<SpriteRenderer>().sortingOrder == 0);
			var swipe = Find("SampleSwipe").transform;
			Run("drag 0,-2 0,0", "wait 1");
			// An upward swipe is expected to carry the sprite to y 4.5 within a second.
			Assert.Equal(4.5f, swipe.position.y, 3);
			// A swipe right, cut short by a swipe down.
			Run("drag 0,0 2,0", "frames 10", "drag 0,0 0,-2", "wait 1");
			// The right swipe starts moving x, then the down swipe takes over, leaving x partway
			// and y at -4.5.
			Assert.InRange(swipe.position.x, 0.1f, 2);
			Assert.Equal(-4.5f, swipe.position.y, 3);
		}

		[Fact]
		public void ReviewAsksHidingTheRectangleThenThanksOnNoAndShowsItAfterOk()
		{
			Sample();
			Run("click Review", "wait 0.5");
			// The review first asks Review1 with No and Yes buttons.
			Assert.Equal(Keys("Review1", "Common_No", "Common_Yes"), Texts());
			// No gives the thanks text with a single OK.
			Run("click BtnLeft", "wait 0.5");
			Assert.Equal(Keys("Review3", "Common_Ok"), Texts());
			Run("click BtnCenter", "wait 0.5");
			// Closing the thanks displays the rectangle banner again.
			Assert.EndsWith("displayed", IronSourceSwitch.BannerState);
			Assert.False(P("MessagePopup/UI").activeSelf);
		}

		[Fact]
		public void ReviewYesOffersTheStorePageAndEitherAnswerShowsTheRectangleAgain()
		{
			Sample();
			// Runs twice, once per answer, which also checks the chain can be started again after
			// it ends.
			foreach (var yes in new[] { true, false })
			{
				Run("click Review", "wait 0.5", "click BtnRight", "wait 0.5");
				// While the store question is up, the rectangle is hidden.
				Assert.EndsWith("hidden", IronSourceSwitch.BannerState);
				Assert.Equal(Keys("Review2", "Review2_No", "Review2_Yes"), Texts());
				// Only Yes opens the store page.
				Assert.Equal(yes, Run(yes ? "click BtnRight" : "click BtnLeft").Contains("ShowReviewPage"));
				Assert.EndsWith("displayed", IronSourceSwitch.BannerState);
			}
		}

		[Fact]
		public void MessageButtonsRunTheirCallbackOncePer100msAndCloseUnlessIsContinue()
		{
			Sample();
			int left = 0, right = 0;
			var p = MessagePopup.GetParamTwo("Q", "Common_No", "Common_Yes");
			p.Callback0 = () => left++;
			p.Callback1 = () => right++;
			p.IsContinue = true;
			Show(p);
			// Two left clicks in the same frame count once; after 0.1 s a third counts, and the
			// right click counts too, giving (2, 1).
			Run("wait 0.5", "click BtnLeft", "click BtnLeft", "wait 0.1", "click BtnLeft", "click BtnRight", "wait 0.5");
			Assert.Equal((2, 1), (left, right));
			// IsContinue keeps the popup open after its buttons.
			Assert.True(P("MessagePopup/UI").activeSelf);
			// Changing IsContinue on the param already shown takes effect at the next click.
			p.IsContinue = false;
			Run("click BtnRight", "wait 0.5");
			Assert.Equal(2, right);
			Assert.False(P("MessagePopup/UI").activeSelf);
		}

		[Fact]
		public void ShowingAnOpenOrClosingPopupAgainKeepsItOpenWithTheNewContent()
		{
			Sample();
			int a = 0, b = 0;
			var pa = MessagePopup.GetParamTwo("A", "Common_No", "Common_Yes");
			pa.Callback0 = () => a++;
			var pb = MessagePopup.GetParamOne("B");
			pb.Callback0 = () => b++;
			Show(pa);
			Run("wait 0.5");
			// Showing B while A is open replaces its content in place.
			Show(pb);
			Run("wait 0.5");
			Assert.Equal(new[] { "B", "OK" }, Texts());
			// Three frames into the close, A is shown again and must reopen with its own buttons.
			Run("click BtnCenter", "frames 3");
			Show(pa);
			Run("wait 0.5", "click BtnLeft", "wait 0.5");
			Assert.Equal((1, 1), (a, b));
			// One MessagePopup, active or not, must exist after the three shows.
			Assert.Single(UIManager.Instance.GetComponentsInChildren<MessagePopup>(true));
		}

		internal static string Sample()
		{
			// Returns the save folder from the boot so callers can boot again on it.
			var save = Boot();
			Run("load Sample");
			return save;
		}

		/// <summary>
		/// Wraps the message param in a PopupParam for UIManager.Show under the MessagePopup name.
		/// </summary>
		static void Show(MessagePopup.PopupParam p) => UIManager.Instance.Show(nameof(MessagePopup), new PopupParam().SetParam(p));

		// A popup's part under the popup system's canvas, active or not.
		static GameObject P(string path) => UIManager.Instance.transform.Find("Canvas/" + path).gameObject;

		/// <summary>
		/// Local position of a popup's UI part, used to follow its slide.
		/// </summary>
		static Vector3 At(string popup) => P(popup + "/UI").transform.localPosition;

		static string[] Keys(params string[] keys) => keys.Select(TextData.Get).ToArray();

		// The message popup's shown texts: the message, then its buttons' labels.
		static string[] Texts() => P("MessagePopup/UI").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	}
}
