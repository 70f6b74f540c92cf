/*
 * Checks that SettingsInit takes the downloads service environment from the server settings key
 * BRANODEX.DownloadsService.Environment, and that the downloads address follows that environment.
 */
using System;
using System.IO;
using BRANODEX.UpdateManager;
using BRANODEX.Webservice.Base;
using Xunit;

namespace BRANODEX.Tests
{
    [Collection(Installation.Name)]
    public class SettingsInitTests
    {
        public SettingsInitTests()
        {
            Installation.Clear();
        }

        /// <summary>
        /// Both a missing server file and an unknown name fall back to production, and the case of
        /// the name does not matter.
        /// </summary>
        [Theory]
        [InlineData(null, OtapEnvironments.production)]
        [InlineData("Acceptance", OtapEnvironments.acceptance)]
        [InlineData("staging", OtapEnvironments.production)]
        public void TheEnvironmentComesFromTheServerSettings(string environment, OtapEnvironments expected)
        {
            if (environment != null)
            {
                Installation.Make();
                Installation.Write(Path.Combine(Installation.ServerFolder, "ServerInstellingen.xml"), "BRANODEX.DownloadsService.Environment", environment);
            }

            Assert.Equal(expected, SettingsInit.OtapEnvironment);
            Assert.Equal(UpdateManagerDownloadsLocation.GetUpdateManagerDownloadsLocationUriByOtapEnvironment(expected), SettingsInit.GetDownloadsUri);
            // Reading the environment is expected to leave RaiseException as Clear set it.
            Assert.True(Services.ConfigService.Current.RaiseException);
        }

        [Fact]
        public void TheDevelopmentServiceIsOnThisMachine()
        {
            // The address is built straight from the enum, not from any settings.
            Assert.Equal(new Uri("https://localhost:5001/downloads/"), new UpdateManagerDownloadsLocation(OtapEnvironments.development).Uri);
        }
    }
}
