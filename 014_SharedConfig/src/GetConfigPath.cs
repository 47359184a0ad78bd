using System.Collections.Generic;
using System.Reflection;

namespace SharedConfig
{
    public class GetConfigPath
    {
        /// <summary>
        /// Walks the reference graph depth first and yields each referenced assembly at most once,
        /// keyed by code base, sharing one set across the recursion.
        /// </summary>
        public static IEnumerable<Assembly> GetReferencedAssemblies(Assembly a, HashSet<string> visitedAssemblies = null)
        {
            // A null set starts a new walk; passing a set lets callers skip assemblies already
            // seen.
            visitedAssemblies = visitedAssemblies ?? new HashSet<string>();

            // Check to see if we've already visited this assembly.
            if (!visitedAssemblies.Add(a.GetName().EscapedCodeBase))
                yield break;

            foreach (var assemblyName in a.GetReferencedAssemblies())
            {
                // Load the assembly.
                var loadedAssembly = Assembly.Load(assemblyName);
                // If an assembly's code base wasn't in the set, then it's new to us.
                if (!visitedAssemblies.Contains(loadedAssembly.GetName().EscapedCodeBase))
                {
                    // The assembly is yielded before its own references, so parents always come
                    // first.
                    yield return loadedAssembly;

                    // Now descend into that assembly's references.
                    foreach (var assembly in GetReferencedAssemblies(loadedAssembly, visitedAssemblies))
                        yield return assembly;
                }
            }
        }
    }
}
