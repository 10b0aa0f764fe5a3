/*
 * Reports the app language as Japanese, whatever the device setting.
 */
using UnityEngine;

namespace UnityGame.App
{
public static class AppLanguage
{
	public static SystemLanguage Language
	{
		get
		{
			return SystemLanguage.Japanese;
		}
	}
}
}
