// Stand-in for the marker attribute of the maker's common library (Ralnedex.Common), which no
// package registry serves. It only marks types; nothing reads it.
using System;

namespace Ralnedex.Common
{
    [AttributeUsage(AttributeTargets.All)]
    public class ExcludeFromObfuscationAttribute : Attribute
    {
    }
}
