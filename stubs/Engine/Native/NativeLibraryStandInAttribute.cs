// Stand-in for the native engine: marks a class whose static methods stand in for native engine libraries.
using System;

/// <summary>
/// On a class nested in a class of DllImport declarations: its static methods of the same names and
/// parameters are what the named libraries do (see NativeLibraryStandIn).
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class NativeLibraryStandInAttribute : Attribute
{
    public NativeLibraryStandInAttribute(params string[] libraries)
    {
        Libraries = libraries;
    }

    /// <summary>The library names as the DllImport declarations give them.</summary>
    public string[] Libraries { get; private set; }
}
