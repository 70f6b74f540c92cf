/*
 * Keeps a fixed table pairing each environment with a download Uri and looks entries up by
 * environment. Both lookups scan the static list in order, returning the first entry whose Name
 * matches or throwing ArgumentException when none does.
 */
using System;
using System.Collections.Generic;

namespace BRANODEX.Webservice.Base
{
    /// <summary>
    /// Settings for UpdateManager; default settings from application properties - in combination with OtapEnvironments settings
    /// to make correct download/update available
    /// </summary>
    public class UpdateManagerDownloadsLocation
    {
        public OtapEnvironments Name { get; set; }
        public Uri Uri { get; set; }

        public UpdateManagerDownloadsLocation()
        {
        }

        /// <summary>
        /// Copies Name and Uri from the matching table entry, so an environment missing from the
        /// table makes this constructor throw.
        /// </summary>
        public UpdateManagerDownloadsLocation(OtapEnvironments otapEnvironment)
        {
            var rec = GetUpdateManagerDownloadsLocationByOtapEnvironment(otapEnvironment);
            Name = rec.Name;
            Uri = rec.Uri;
        }

        /// <summary>
        /// Four entries: development, test, acceptance and production. Lookups return these shared
        /// instances, whose setters are public, so changing a returned entry's Uri changes it for
        /// every later lookup.
        /// </summary>
        public static readonly IEnumerable<UpdateManagerDownloadsLocation> UpdateManagerDownloadsLocations = new List<UpdateManagerDownloadsLocation>()
        {
            new UpdateManagerDownloadsLocation()
            {
                Name = OtapEnvironments.development,
                Uri = new Uri("https://localhost:5001/downloads/"),
            },
            new UpdateManagerDownloadsLocation()
            {
                Name = OtapEnvironments.test,
                Uri = new Uri("https://storage-test.vendor.example/updatemanager")
            },
            new UpdateManagerDownloadsLocation()
            {
                Name = OtapEnvironments.acceptance,
                Uri = new Uri("https://storage-acceptance.vendor.example/updatemanager")
            },
            new UpdateManagerDownloadsLocation()
            {
                Name = OtapEnvironments.production,
                Uri = new Uri("https://services.vendor.example/downloads/"),
            }
        
        };

        /// <summary>
        /// Returns the table entry itself. For example, production walks all four entries and
        /// returns the last one.
        /// </summary>
        public static UpdateManagerDownloadsLocation GetUpdateManagerDownloadsLocationByOtapEnvironment(
            OtapEnvironments otapEnvironment)
        {
            foreach (var updateManagerDownloadsLocation in UpdateManagerDownloadsLocations)
            {
                if (otapEnvironment == updateManagerDownloadsLocation.Name)
                {
                    return updateManagerDownloadsLocation;
                }
            }

            // Reached only when no Name matches, for example an int outside the enum cast to
            // OtapEnvironments. The exception's message is the parameter name.
            throw new ArgumentException(nameof(otapEnvironment));
        }

        /// <summary>
        /// Same scan as above but yields only the Uri. SettingsInit.GetDownloadsUri calls it with
        /// the environment read from the server settings.
        /// </summary>
        public static Uri GetUpdateManagerDownloadsLocationUriByOtapEnvironment(
            OtapEnvironments otapEnvironment)
        {
            foreach (var updateManagerDownloadsLocation in UpdateManagerDownloadsLocations)
            {
                if (otapEnvironment == updateManagerDownloadsLocation.Name)
                {
                    return updateManagerDownloadsLocation.Uri;
                }
            }

            throw new ArgumentException(nameof(otapEnvironment));
        }
    }
}
