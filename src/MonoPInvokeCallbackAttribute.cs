using System;

/// <summary>
/// Marks a method that native code calls back into.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    /// <param name="type">The type of the native function</param>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
