using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Core
{
public static class GameObjectExtension
{
	public static Image GetImage(this GameObject go)
	{
		return go.GetComponent<Image>();
	}

	public static Text GetText(this GameObject go)
	{
		return go.GetComponent<Text>();
	}

	public static Button GetButton(this GameObject go)
	{
		return go.GetComponent<Button>();
	}

	public static RectTransform GetRectTransform(this GameObject go)
	{
		return go.GetComponent<RectTransform>();
	}

	public static SpriteRenderer GetSpriteRenderer(this GameObject go)
	{
		return go.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// The first Text on the object or below it, inactive children included.
	/// </summary>
	public static Text GetChildText(this GameObject go)
	{
		return go.GetComponentInChildren<Text>(true);
	}

	/// <summary>
	/// A descendant by name, searched depth first, inactive ones too; null when there is none.
	/// </summary>
	public static GameObject FindEx(this GameObject go, string name)
	{
		foreach (Transform child in go.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}

			GameObject found = child.gameObject.FindEx(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Shows or hides every direct child; the object itself keeps its state.
	/// </summary>
	public static void SetActiveChild(this GameObject go, bool active)
	{
		foreach (Transform child in go.transform)
		{
			child.gameObject.SetActive(active);
		}
	}
}
}
