/*
 * Stand-in for Mono.Android (not served by any registry here): marks an int that the binding turned into an enum.
 */
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Marks a parameter or return value whose Java int the binding gives as an enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
