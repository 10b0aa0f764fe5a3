namespace UnityGame.Core.UI
{
	/// <summary>
	/// Carries one object of any type to a popup; the popup reads it back with GetParam.
	/// </summary>
	public class PopupParam
	{
		private object _Param;

		public PopupParam SetParam(object param)
		{
			_Param = param;
			return this;
		}

		/// <summary>
		/// default(T) when the param is not a T.
		/// </summary>
		public T GetParam<T>()
		{
			return _Param is T param ? param : default(T);
		}
	}
}
