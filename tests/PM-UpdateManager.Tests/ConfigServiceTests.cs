/*
 * Checks the layered settings of ConfigService.Current against a real installation that
 * Installation builds in a temporary folder: the registry value and the machine, server and user
 * settings files. Each test starts from Clear, with no registry key or folders and with
 * RaiseException on. Tests arrange files with Make and Write, assert through the service, and read
 * the files back with Installation.Read. Keys in the files take the form section.subsection.key.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using BRANODEX.Services;
using Microsoft.Win32;
using Xunit;

namespace BRANODEX.Tests
{
    [Collection(Installation.Name)]
    public class ConfigServiceTests
    {
        private static ConfigService Config => ConfigService.Current;

        private static string MachineFile => Path.Combine(Installation.MachineFolder, "MachineInstellingen.xml");

        private static string UserFile => Path.Combine(Config.UserPath, "GebruikersInstellingen.xml");

        public ConfigServiceTests()
        {
            Installation.Clear();
        }

        [Fact]
        public void VariablesAreReadFromTheFirstLayerThatHoldsThem()
        {
            // Width is 1 in the machine file and 3 in the server file, and Height is only in the
            // server file; the machine value is expected to win for Width.
            Installation.Make("Report.General.Width", "1");
            Installation.Write(Path.Combine(Installation.ServerFolder, "ServerInstellingen.xml"), "Report.General.Height", "2", "Report.General.Width", "3");

            Assert.Equal(1, Config.GetVariable<int>("Report", "Width"));
            Assert.Equal(2, Config.GetVariable<int>("Report", "Height"));
            // Depth is in no layer, so the given default of 9 comes back.
            Assert.Equal(9, Config.GetVariable("Report", "Depth", 9));

            // A set without a level writes to the user file, which is then read before the machine
            // file.
            Config.SetVariable("Report", "Width", 5);
            Assert.Equal("5", Installation.Read(UserFile, "Report.General.Width"));
            Assert.Equal(5, Config.GetVariable<int>("Report", "Width"));

            Config.RemoveVariable("Report", "Width");
            // Removing the user value lets the machine value 1 show through again.
            Assert.Equal(1, Config.GetVariable<int>("Report", "Width"));

            var setter = new Setter(ConfigLevel.Machine, "Report", "Layout", "Title");
            Config.SetVariable(setter, "Overzicht");
            Assert.Equal("Overzicht", Installation.Read(MachineFile, "Report.Layout.Title"));
            Assert.Equal("Overzicht", Config.GetVariable<string>(setter));
            // A Setter without a level reads at User level only, so the machine value is not found
            // and null comes back.
            Assert.Null(Config.GetVariable<string>(new Setter("Report", "Layout", "Title")));
        }

        [Fact]
        public void StoredTextThatIsNotTheAskedTypeThrows()
        {
            // Stored under General.General, the section and subsection that the one-argument form
            // is expected to use in this test run.
            Installation.Make("General.General.Count", "veel");

            Assert.Throws<ConfigService.ConversionException>(() => Config.GetVariable<int>("Count"));
            // A missing key gives default(int?), which is null, without any conversion.
            Assert.Null(Config.GetVariable<int?>("Missing"));
        }

        [Fact]
        public void PathsComeFromTheMachineSettingsExpanded()
        {
            // The MachinePath here has an unexpanded %APPDATA%, and APPDATA points at
            // Installation.AppData.
            Installation.Make("MachinePath", @"%APPDATA%\machine", "LicensePath", Installation.Root, "DocmakerPath", "machine-docmaker");

            Assert.Equal(Installation.AppData + @"\machine", Config.MachinePath);
            // LicenseFile is the license folder joined with a fixed file name.
            Assert.Equal(Path.Combine(Installation.Root, "BRANODEX-License.xml"), Config.LicenseFile);
            Assert.Null(Config.DataPath);

            Assert.Equal("machine-docmaker", Config.DocmakerPath);
            // Setting DocmakerPath writes to the user file, and reading it then prefers that value
            // over the machine's.
            Config.DocmakerPath = "user-docmaker";
            Assert.Equal("user-docmaker", Installation.Read(UserFile, "DocmakerPath"));
            Assert.Equal("user-docmaker", Config.DocmakerPath);

            // ProgPath, unlike DocmakerPath, is expected to be written to the machine file.
            Config.ProgPath = "programs";
            Assert.Equal("programs", Installation.Read(MachineFile, "ProgPath"));
        }

        [Fact]
        public void MakeConfigBaseRecordsAndCreatesTheFolders()
        {
            Installation.Make();
            string serverFolder = Path.Combine(Installation.Root, "other-server");

            // With only ServerPath stored, MakeConfigBase is expected to record the machine
            // folder, the new server folder and an unexpanded user path, and to create the
            // folders.
            Config.MakeConfigBase(serverFolder);

            Assert.Equal(Installation.MachineFolder, Installation.Read(MachineFile, "MachinePath"));
            Assert.Equal(serverFolder, Config.ServerPath);
            Assert.True(Directory.Exists(serverFolder));
            Assert.Equal(@"%APPDATA%\WelraLor", Installation.Read(MachineFile, "UserPath"));
            Assert.Equal(Installation.AppData + @"\WelraLor", Config.UserPath);
            Assert.True(Directory.Exists(Config.UserPath));

            // A new user folder takes the user's values from then on.
            Config.SetVariable("Width", 5);
            string userFolder = Path.Combine(Installation.Root, "other-user");
            // Passing only a user folder moves later user writes into that folder's settings file.
            Config.MakeConfigBase(null, userFolder);
            Config.SetVariable("Width", 6);
            Assert.Equal("6", Installation.Read(Path.Combine(userFolder, "GebruikersInstellingen.xml"), "General.General.Width"));
        }

        [Fact]
        public void ErrorsNameTheFirstLayerThatFails()
        {
            // With nothing installed, only the registry check fails.
            Assert.Equal(new[] { "Registry Settings Not Found" }, Config.Errors);

            Installation.Make();
            Directory.Delete(Installation.MachineFolder, true);
            Config.Reload();
            Assert.StartsWith("Machine Settings Directory Not Found", Assert.Single(Config.Errors));

            Directory.CreateDirectory(Installation.MachineFolder);
            // No Reload comes before this check, so Errors is expected to look at the disk again
            // on each read.
            Assert.StartsWith("Machine Settings File Not Found", Assert.Single(Config.Errors));

            Installation.Write(MachineFile);
            // An empty machine file lacks ServerPath, the first key checked.
            Assert.Equal(new[] { "ServerPath Not Found in Machine Settings" }, Config.Errors);

            // With every layer present, the missing standard paths and a data folder that does not
            // exist are all listed together, in this order.
            Installation.Make("MachinePath", Installation.MachineFolder, "DataPath", Path.Combine(Installation.Root, "data"));
            Installation.Write(Path.Combine(Installation.ServerFolder, "ServerInstellingen.xml"), "DigitaalDossier", Installation.ServerFolder);
            Assert.Equal(new[]
            {
                "ClassicPath Not Found in Machine Settings",
                "LicensePath Not Found in Machine Settings",
                "ProgPath Not Found in Machine Settings",
                "LogPath Not Found in Machine Settings",
                "Data Path Not Found: " + Path.Combine(Installation.Root, "data"),
            }, Config.Errors);
            Assert.True(Config.RaiseException);
        }

        [Fact]
        public void WithoutRaiseExceptionAFailingLayerGivesNothing()
        {
            // With nothing installed and exceptions off, failing reads give null or the given
            // default.
            Config.RaiseException = false;

            Assert.Null(Config.BaseSettings);
            Assert.Null(Config.UserSettings);
            Assert.Null(Config.MachinePath);
            Assert.Null(Config.Credentials);
            Assert.Equal(7, Config.GetVariable("Count", 7));

            Config.RaiseException = true;
            // Turning exceptions back on makes the same read throw.
            Assert.Throws<ConfigService.InitializeException>(() => Config.MachinePath);
        }

        [Fact]
        public void CredentialsKeepThePasswordEncrypted()
        {
            Installation.Make();

            // The password is stored encrypted in the user file, and reading the credentials back
            // decrypts it.
            Config.Credentials = new Credentials { PersoonId = 12, PersoneelsId = "P12", Gebruikersnaam = "jan", Wachtwoord = "geheim" };

            string stored = Installation.Read(UserFile, "Wachtwoord");
            Assert.NotNull(stored);
            Assert.DoesNotContain("geheim", File.ReadAllText(UserFile));
            var credentials = Config.Credentials;
            Assert.Equal(12, credentials.PersoonId);
            Assert.Equal("P12", credentials.PersoneelsId);
            Assert.Equal("jan", credentials.Gebruikersnaam);
            Assert.Equal("geheim", credentials.Wachtwoord);

            // A password typed into the file by hand is used as it stands.
            Installation.Write(UserFile, "PersoonId", "12", "Wachtwoord", "test");
            // Reload comes before the read, since a loaded settings file is kept in memory and not
            // read again.
            Config.Reload();
            Assert.Equal("test", Config.Credentials.Wachtwoord);

            // Null credentials remove the stored keys, PersoonId among them.
            Config.Credentials = null;
            Assert.Null(Config.Credentials);
            Assert.Null(Installation.Read(UserFile, "PersoonId"));
        }

        [Fact]
        public void ReportLicensePathLivesInTheReportKey()
        {
            // Without the BRANODEX-Report key, the value is dropped and reads give null.
            Config.ReportLicensePath = "ignored";
            Assert.Null(Config.ReportLicensePath);

            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WelraLor\BRANODEX-Report").Dispose();
            Config.Reload();
            // Once the key exists and is reloaded, the path is stored in its Locatie value and
            // survives another Reload.
            Config.ReportLicensePath = Installation.Root;

            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WelraLor\BRANODEX-Report"))
                Assert.Equal(Installation.Root, key.GetValue("Locatie"));
            Config.Reload();
            Assert.Equal(Installation.Root, Config.ReportLicensePath);
        }

        [Fact]
        public void ModuleNamesAndSetterDefaults()
        {
            var entry = Assembly.GetEntryAssembly();
            Assert.Equal(entry?.GetModuleName() ?? "General", Config.ModuleName);
            // A dynamic assembly named BRANODEX-PM_Planning is expected to give the module name
            // Planning and, having no title attribute, a null title.
            var planning = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("BRANODEX-PM_Planning"), AssemblyBuilderAccess.Run);
            Assert.Equal("Planning", planning.GetModuleName());
            Assert.Null(planning.GetTitle());

            // A Setter made from a key alone defaults to User level, to the entry assembly's title
            // or General as section, and to General as subsection.
            var setter = new Setter("Width");
            Assert.Equal(ConfigLevel.User, setter.Level);
            Assert.Equal(entry?.GetTitle() ?? "General", setter.Section);
            Assert.Equal("General", setter.SubSection);

            // Level 9 is no ConfigLevel member; an empty key counts as missing, like a null
            // assembly.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Setter((ConfigLevel)9, "Report", null, ""));
            Assert.Throws<ArgumentNullException>(() => new Setter("Report", ""));
            Assert.Throws<ArgumentNullException>(() => ((Assembly)null).GetModuleName());
        }
    }
}
