namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The marker type of init accessors (the record SqlInstance), which Mono's mscorlib (net48) lacks.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
