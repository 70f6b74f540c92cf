using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BRANODEX.Services;
using Microsoft.Win32;
using Xunit;

namespace BRANODEX.Tests
{
    /// <summary>
    /// The installation that ConfigService reads, in a temporary folder: the registry value, the
    /// machine and server settings files. ConfigService.Current is process-wide, so its tests run
    /// one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class Installation
    {
        public const string Name = "Installation";

        public static readonly string Root = Path.Combine(Path.GetTempPath(), "PM-UpdateManager.Tests." + Guid.NewGuid().ToString("N"));
        public static readonly string MachineFolder = Path.Combine(Root, "machine");
        public static readonly string ServerFolder = Path.Combine(Root, "server");
        public static readonly string AppData = Path.Combine(Root, "appdata");

        static Installation()
        {
            // Mono keeps HKEY_LOCAL_MACHINE in this folder; it is read when the registry is first touched.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("APPDATA", AppData);
        }

        /// <summary>
        /// No registry key, no folders; ConfigService reloaded.
        /// </summary>
        public static void Clear()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\WelraLor", false);
            foreach (var folder in new[] { MachineFolder, ServerFolder, AppData }.Where(Directory.Exists))
                Directory.Delete(folder, true);
            ConfigService.Current.RaiseException = true;
            ConfigService.Current.Reload();
        }

        /// <summary>
        /// The registry value naming the machine folder, whose settings name the server folder
        /// and hold the given keys and values.
        /// </summary>
        public static void Make(params string[] machineSettings)
        {
            Clear();
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WelraLor").SetValue("MachineInstellingen", MachineFolder);
            Directory.CreateDirectory(MachineFolder);
            Directory.CreateDirectory(ServerFolder);
            Write(Path.Combine(MachineFolder, "MachineInstellingen.xml"), new[] { "ServerPath", ServerFolder }.Concat(machineSettings).ToArray());
        }

        public static void Write(string file, params string[] keysAndValues)
        {
            new XElement("configuration", new XElement("appSettings",
                Enumerable.Range(0, keysAndValues.Length / 2).Select(i =>
                    new XElement("add", new XAttribute("key", keysAndValues[2 * i]), new XAttribute("value", keysAndValues[2 * i + 1])))))
                .Save(file);
        }

        /// <summary>
        /// The value stored under key in a settings file, or null.
        /// </summary>
        public static string Read(string file, string key)
        {
            return XDocument.Load(file).Descendants("add").FirstOrDefault(add => (string)add.Attribute("key") == key)?.Attribute("value")?.Value;
        }
    }
}
