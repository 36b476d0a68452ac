/// <summary>
/// Marker attribute that takes a type argument and keeps nothing from it.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}
