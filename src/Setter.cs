using System;
using System.Reflection;

namespace BRANODEX
{
    /// <summary>
    /// Facilitates accessible management of Setter life cycle. Setter persists state for controls it represents
    /// </summary>
    public class Setter
    {
        /// <summary>
        /// Referenced environment level
        /// </summary>
        public ConfigLevel Level { get; private set; }

        /// <summary>
        /// Referenced section within the environment level
        /// </summary>      
        public string Section { get; private set; }

        /// <summary>
        /// Referenced sub-section within the section
        /// </summary>
        public string SubSection { get; private set; }

        /// <summary>
        /// Referenced variable within the sub-setion
        /// </summary>
        public string Variable { get; private set; }

        /// <summary>
        /// Checks for known config levels, normalizes arguments
        /// </summary>
        public Setter(ConfigLevel configLevel, string sectionName, string subSectionName, string variableName)
        {
            // First, we check if the level being used is one that's supported
            if (!Enum.IsDefined(typeof(ConfigLevel), configLevel))
            {
                // Enum.IsDefined also rejects integers cast to ConfigLevel that match no declared
                // member. This check runs before the variable check, so when both are invalid the
                // level error is thrown.
                throw new ArgumentOutOfRangeException(nameof(configLevel), configLevel, "Unsupported ConfigLevel");
            }

            // Null and empty mean the same for section and sub-section. The section default is the
            // entry assembly's title, so Setter("x") names different sections in different
            // executables; with no entry assembly or no title it is "General".
            Level = configLevel;

            // If section name was not specified, fallback to entry assembly title 
            // in case there is one
            Section = string.IsNullOrEmpty(sectionName)
                ? Assembly.GetEntryAssembly()?.GetTitle() ?? "General"
                : sectionName;

            // Fallback to default case
            SubSection = string.IsNullOrEmpty(subSectionName)
                ? "General"
                : subSectionName;

            // Store reference to a variable in the sub-section
            if (string.IsNullOrEmpty(variableName))
            {
                // The variable has no default; an empty string also throws ArgumentNullException.
                throw new ArgumentNullException(nameof(variableName));
            }

            Variable = variableName;
        }

        /// <summary>
        /// Creates a setter for a default (User) config level
        /// </summary>
        public Setter(string sectionName, string subSectionName, string variableName)
            : this(ConfigLevel.User, sectionName, subSectionName, variableName)
        {
        }

        /// <summary>
        /// Creates a setter for a default (User) config level, and default section (Assembly title) 
        /// </summary>        
        public Setter(string subSectionName, string variableName)
            : this(ConfigLevel.User, null, subSectionName, variableName)
        {
        }

        /// <summary>
        /// Creates a setter for a default (User) config level, and default section and sub-section
        /// </summary>                
        public Setter(string variableName)
            : this(ConfigLevel.User, null, null, variableName)
        {
        }
    }
}
