using System;

namespace UnityGame.Core
{
	/// <summary>
	/// Base of the data SaveSystem writes; the subclass's public fields and properties are saved.
	/// </summary>
	[Serializable]
	public abstract class SaveDataBase
	{
	}
}
