using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Utility
{
	/// <summary>
	/// Sharing through the native plugin; images are written as PNG files at _SharePath first.
	/// </summary>
	public class ShareBase : MonoBehaviour
	{
		private const string ShareFileName = "share.png";

		/// <summary>
		/// The image file shared with the text.
		/// </summary>
		protected string _SharePath;

		protected virtual void Start()
		{
			_SharePath = Utility.GetPath(ShareFileName);
		}

		/// <summary>
		/// Shares text, with the image at _SharePath when withImage is set, then cb.
		/// </summary>
		protected void Twitter(string text, bool withImage, UnityAction cb)
		{
			if (withImage)
			{
				Plugins.ShareTextAndImage(text, _SharePath);
			}
			else
			{
				Plugins.ShareText(text);
			}
			cb?.Invoke();
		}

		/// <summary>
		/// Writes the sprite's pixels to _SharePath, then cb.
		/// </summary>
		protected void CreateShareImage(Sprite sprite, UnityAction cb)
		{
			Rect rect = sprite.rect;
			Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGBA32, false);
			for (int y = 0; y < tex.height; y++)
			{
				for (int x = 0; x < tex.width; x++)
				{
					tex.SetPixel(x, y, sprite.texture.GetPixel((int)rect.x + x, (int)rect.y + y));
				}
			}
			tex.Apply();
			WritePng(tex);
			cb?.Invoke();
		}

		/// <summary>
		/// At the end of the frame, writes the screen to _SharePath, then cb with it as a sprite.
		/// </summary>
		protected void CreateScreenShot(UnityAction<Sprite> cb)
		{
			StartCoroutine(CaptureScreen(tex =>
			{
				cb?.Invoke(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
			}));
		}

		/// <summary>
		/// At the end of the frame, saves the screen into the phone's pictures, then cb.
		/// </summary>
		protected void SavePicture(UnityAction cb)
		{
			StartCoroutine(CaptureScreen(tex =>
			{
				Plugins.SavePicture(_SharePath);
				cb?.Invoke();
			}));
		}

		private IEnumerator CaptureScreen(UnityAction<Texture2D> cb)
		{
			yield return new WaitForEndOfFrame();

			Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			tex.Apply();
			WritePng(tex);
			cb(tex);
		}

		private void WritePng(Texture2D tex)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_SharePath));
			File.WriteAllBytes(_SharePath, tex.EncodeToPNG());
		}
	}
}
