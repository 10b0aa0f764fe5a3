/*
 * Lists the kinds of JSON value, with None as the default zero.
 */
namespace LitJson
{
    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Natural,
        Real,
        Boolean
    }
}
