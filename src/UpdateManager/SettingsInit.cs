/*
 * Reads the configured deployment environment from the server settings and turns it into the
 * download Uri. Reading the environment briefly switches off exception raising on the shared
 * ConfigService.Current instance.
 */
using System;
using BRANODEX.Services;
using BRANODEX.Webservice.Base;

namespace BRANODEX.UpdateManager
{
    /// <summary>
    /// Instantiates client-side application settings
    /// </summary>
    public static class SettingsInit
    {
        public static OtapEnvironments OtapEnvironment
        {
            get
            {
                var retVal = OtapEnvironments.production;
                string theValue = null;
                // RaiseException is turned off for the read and set to true again before
                // returning, so afterwards it is true whatever it was before.
                ConfigService.Current.RaiseException = false;
                if (ConfigService.Current.ServerSettings != null)
                    theValue = ConfigService.Current.ServerSettings.ValueOf("BRANODEX.DownloadsService.Environment", "production");
                // With no server settings theValue stays null and production is kept. The value is
                // lowercased before parsing, so "Test" becomes test. A value TryParse rejects also
                // ends as production.
                if (theValue != null && !Enum.TryParse(theValue.ToLower(), out retVal))
                    retVal = OtapEnvironments.production;
                ConfigService.Current.RaiseException = true;
                return retVal;
            }
        }

        public static Uri GetDownloadsUri
        {
            get { return UpdateManagerDownloadsLocation.GetUpdateManagerDownloadsLocationUriByOtapEnvironment(OtapEnvironment); }
        }
    }
}
