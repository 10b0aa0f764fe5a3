/*
 * Declares paired delegates for export, creation and import; internal forms work on object, while
 * public generic forms keep static types.
 */
namespace LitJson
{
    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    internal delegate object FactoryFunc ();
    public delegate T FactoryFunc<T> ();

    internal delegate object ImporterFunc (object input);
    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
