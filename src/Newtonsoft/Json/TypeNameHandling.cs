using System;

namespace Newtonsoft.Json
{
  /// <summary>
  /// Specifies type name handling options for the <see cref="JsonSerializer"/>.
  /// </summary>
  /// <remarks>
  /// <para>
  /// <see cref="TypeNameHandling"/> should be used with caution when your application deserializes JSON from an external source.
  /// Incoming types should be validated with a custom <see cref="ISerializationBinder"/>
  /// when deserializing with a value other than <see cref="TypeNameHandling.None"/>.
  /// </para>
  /// <para>This enumeration supports flags. Flag values can be inclusively combined by using the <c>OR</c> operator in C#
  /// and <c>Or</c> in Visual Basic, (for example, TypeNameHandling.Auto <c>|</c> <see cref="TypeNameHandling.Arrays"/>).</para>
  /// </remarks>
  [Flags]
  public enum TypeNameHandling
  {
    /// <summary>
    /// Do not include the .NET type name when serializing types.
    /// </summary>
    None = 0,
    /// <summary>
    /// Include the .NET type name when serializing into a JSON object structure.
    /// </summary>
    Objects = 1,
    /// <summary>
    /// Include the .NET type name when serializing into a JSON array structure.
    /// </summary>
    Arrays = 2,
    /// <summary>
    /// Include the .NET type name when the type of the object being serialized is not the same as its declared type.
    /// </summary>
    Auto = 4,
    /// <summary>
    /// Always include the .NET type name when serializing.
    /// </summary>
    All = Objects | Arrays
  }
}
