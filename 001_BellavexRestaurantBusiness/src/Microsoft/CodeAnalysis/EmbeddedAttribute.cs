#if !CSHARP_7_3_OR_NEWER

#pragma warning disable

namespace Microsoft.CodeAnalysis
{
  [AttributeUsage(AttributeTargets.Module | AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
  internal sealed class EmbeddedAttribute : Attribute
  {
  }
}
#endif
