using System;
using System.Reflection;
using System.Linq;

namespace BRANODEX
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// Retrieves an assembly title from the assembly attribute object
        /// </summary>
        /// <param name="assembly">Source assembly to retrieve title from</param>
        /// <exception cref="ArgumentNullException">Throws an argument exception if assembly is null</exception>
        /// <returns>Assembly title, or null if no attribute found</returns>
        public static string GetTitle(this Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));
            // Only attributes declared on this assembly count, since inherit is false. A missing
            // attribute gives null, not an exception.
            var at = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false).FirstOrDefault() as AssemblyTitleAttribute;

            return at?.Title;
        }


        /// <summary>
        /// Determine the name of the (current) module from the assembly properties, by removing WelraLor prefix
        /// </summary>
        /// <param name="assembly">(Current) Assembly (by using GetExecutingAssembly or GetEntryAssembly)</param>
        /// <returns>Module name</returns>
        public static string GetModuleName(this Assembly assembly, string defaultValue = "General")
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));

            // Each token is removed wherever it occurs, e.g. "BRANODEX-PM_Planning" becomes
            // "Planning". defaultValue applies only when GetName() returns null; a name made only
            // of tokens yields an empty string.
            return assembly.GetName()?.Name.Replace("BRANODEX-", "").Replace("PM_", "").Replace("Flame", "") ?? defaultValue;
        }
    }
}
