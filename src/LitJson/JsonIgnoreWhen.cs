/*
 * Flag set of JSON phases; combining Serializing and Deserializing gives 3, covering both.
 */
namespace LitJson
{
    [System.Flags]
    public enum JsonIgnoreWhen
    {
        Never = 0,
        Serializing = 1,
        Deserializing = 2,
    }
}
