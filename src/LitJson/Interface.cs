/*
 * Declares a parameterless delegate type whose calls return an IJsonWrapper.
 */
namespace LitJson {
	public delegate IJsonWrapper WrapperFactory ();
}
