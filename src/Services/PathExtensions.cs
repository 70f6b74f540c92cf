using System;

namespace BRANODEX.Services
{
    public static class PathExtensions
    {
        /// <summary>
        /// Expands %NAME% in a path; where APPDATA is not set, %APPDATA% is the user's application
        /// data folder.
        /// </summary>
        public static string ExpandEnvironmentVariables(string path)
        {
            if (path == null)
                return null;
            if (Environment.GetEnvironmentVariable("APPDATA") == null)
                path = path.Replace("%APPDATA%", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            return Environment.ExpandEnvironmentVariables(path);
        }
    }
}
