/*
 * Resolves layered configuration through one shared instance. A registry key points to the machine
 * settings folder, and that folder's XML file names the server and user folders. Each layer is
 * opened on first access and then cached. Variable lookups build a dotted
 * section.subsection.variable key and read either from one named layer or by searching the user,
 * machine and server layers in that order. Most getters follow RaiseException: they either rethrow
 * or return null or the default. Errors forces that flag on for a while to gather diagnostics, and
 * Reload drops the cached layers so they are built again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

namespace BRANODEX.Services
{
	public class ConfigService
	{
		[Serializable]
		public class TypeException : ServiceException
		{
			public TypeException(string message)
				: base(message)
			{
			}
		}

		/// <summary>
		/// Thrown by the MachineSettings, ServerSettings and UserSettings getters. It keeps the
		/// original message and carries the original exception as its inner exception, so callers
		/// can catch one type for any layer failure.
		/// </summary>
		[Serializable]
		public class InitializeException : ServiceException
		{
			public InitializeException(string message)
				: base(message)
			{
			}

			public InitializeException(string message, Exception innerException)
				: base(message, innerException)
			{
			}
		}

		[Serializable]
		public class DataBaseException : ServiceException
		{
			public DataBaseException(string message)
				: base(message)
			{
			}
		}

		/// <summary>
		/// Derives from Exception rather than ServiceException, so a handler that catches
		/// ServiceException does not catch this one.
		/// </summary>
		[Serializable]
		public class DataBaseConnectionException : Exception
		{
			public DataBaseConnectionException(string message)
				: base(message)
			{
			}

			public DataBaseConnectionException(string message, Exception innerException)
				: base(message, innerException)
			{
			}
		}

		[Serializable]
		public class ConversionException : ServiceException
		{
			public ConversionException(string message)
				: base(message)
			{
			}
		}

		private static ConfigService _current;

		/// <summary>
		/// Created on the first read and reused afterwards, so every caller through Current shares
		/// the same cached layers and the same RaiseException flag.
		/// </summary>
		public static ConfigService Current
		{
			get
			{
				if (_current == null)
				{
					_current = new ConfigService();
				}
				return _current;
			}
		}

		private ISettingAccessor _baseSettings;

		/// <summary>
		/// First tries the writable local-machine key, then the read-only one. If neither exists,
		/// or that key's RegKeyLevel value is "HKEY_CURRENT_USER", it switches to the current-user
		/// key, again writable first. When the lookup fails and RaiseException is off, it returns
		/// null and leaves the field null, so the next read tries again.
		/// </summary>
		public ISettingAccessor BaseSettings 
		{ 
			get
			{
				if (_baseSettings == null)
				{
					try
					{
						var settingAccessor =
							RegistrySettingAccessor.GetLocalMachineInstance(@"SOFTWARE\WelraLor")
							?? RegistrySettingAccessor.GetLocalMachineReadOnlyInstance(@"SOFTWARE\WelraLor");

						if (settingAccessor == null || settingAccessor.ValueOf<string>("RegKeyLevel") == "HKEY_CURRENT_USER")
						{
							settingAccessor =
								RegistrySettingAccessor.GetCurrentUserInstance(@"Software\WelraLor")
								?? RegistrySettingAccessor.GetCurrentUserReadOnlyInstance(@"Software\WelraLor");
						}
						_baseSettings = settingAccessor ?? throw new Exception("Registry Settings Not Found");
					}
					catch
					{
						// A bare throw rethrows the original exception unchanged, while the other
						// layers wrap their failures in InitializeException.
						if (RaiseException)
							throw;
						return null;
					}
				}
				return _baseSettings;
			}
		}

		private ISettingAccessor _machineSettings;

		public ISettingAccessor MachineSettings
		{
			get
            {
                if (_machineSettings == null)
                {
                    try
                    {
                        // If BaseSettings returned null because RaiseException is off, this call
                        // fails and the catch below returns null too. So a missing registry key
                        // shows up as a null layer all the way down.
                        string machineInstellingenPath = BaseSettings.GetPath("MachineInstellingen");
                        if (string.IsNullOrEmpty(machineInstellingenPath))
                            throw new KeyNotFoundException("MachineInstellingen Not Found in Registry");
                        if (!Directory.Exists(machineInstellingenPath))
                            throw new DirectoryNotFoundException($"Machine Settings Directory Not Found: \"{machineInstellingenPath}\"");
                        string machineInstellingenFilePath = Path.Combine(machineInstellingenPath, MachineSettingsFileName);
                        if (!File.Exists(machineInstellingenFilePath))
                            throw new FileNotFoundException($"Machine Settings File Not Found: \"{machineInstellingenFilePath}\"");

                        // The machine file must already exist; unlike the server and user files,
                        // it is never created here.
                        _machineSettings = ConfigurationSettingAccessor.GetInstance(machineInstellingenFilePath);
                    }
                    catch (Exception exception)
					{
						if (RaiseException)
							throw new InitializeException(exception.Message, exception);
						return null;
                    }
                }
				return _machineSettings;
			}
		}

		private ISettingAccessor _serverSettings;

		public ISettingAccessor ServerSettings
		{
			get
			{
				if (_serverSettings == null)
				{
					try
					{
						// The server folder comes from the machine layer, so ServerSettings fails
						// or returns null whenever MachineSettings does.
						string serverPath = MachineSettings.GetPath(StandardLocation.ServerPath);
						if (string.IsNullOrEmpty(serverPath))
							throw new KeyNotFoundException($"{StandardLocation.ServerPath} Not Found in Machine Settings");
						if (!Directory.Exists(serverPath))
							throw new DirectoryNotFoundException($"Server Settings Directory Not Found: \"{serverPath}\"");
						string serverInstellingenFilePath = Path.Combine(serverPath, ServerSettingsFileName);

						if (!File.Exists(serverInstellingenFilePath))
						{
							// A missing server file is created empty before it is opened, but a
							// missing server folder is still an error.
							ConfigurationSettingAccessor.CreateNew(serverInstellingenFilePath);
						}

						_serverSettings = ConfigurationSettingAccessor.GetInstance(serverInstellingenFilePath);
					}
					catch (Exception exception)
					{
						if (RaiseException)
							throw new InitializeException(exception.Message, exception);
						return null;
					}
				}
				return _serverSettings;
			}
		}

		private const string MachineSettingsFileName = "MachineInstellingen.xml";
		private const string ServerSettingsFileName = "ServerInstellingen.xml";

		private const string DefaultUserPath = @"%APPDATA%\WelraLor";
		private const string UserSettingsFileName = "GebruikersInstellingen.xml";

		private ISettingAccessor _userSettings;

		public ISettingAccessor UserSettings
		{
			get
			{
				if (_userSettings == null)
				{
					try
					{
						// The user layer's location is stored in the machine layer, not in the
						// registry.
						string userPath = MachineSettings.GetPath(StandardLocation.UserPath);
						if (string.IsNullOrEmpty(userPath))
						{
							// The default is written into the machine file and then read back, so
							// userPath below is whatever GetPath returns for the stored value
							// rather than the raw constant.
							MachineSettings.SetPath(StandardLocation.UserPath, DefaultUserPath);
							userPath = MachineSettings.GetPath(StandardLocation.UserPath);
						}
						if (!Directory.Exists(userPath))
						{
							// Unlike the server folder, a missing user folder is created.
							Directory.CreateDirectory(userPath);
						}

						string userFilePath = Path.Combine(userPath, UserSettingsFileName);
						if (!File.Exists(userFilePath))
						{
							ConfigurationSettingAccessor.CreateNew(userFilePath);
						}

						_userSettings = ConfigurationSettingAccessor.GetInstance(userFilePath);
					}
					catch (Exception exception)
					{
						if (RaiseException)
							throw new InitializeException(exception.Message, exception);
						return null;
					}
				}
				return _userSettings;
			}
		}

		/// <summary>
		/// After this, the next access to any layer or to Credentials rebuilds it from the registry
		/// and the files. ModuleName stays cached.
		/// </summary>
		public void Reload()
		{
			_credentials = null;

			_userSettings = null;
			_serverSettings = null;
			_machineSettings = null;
			_baseSettings = null;

			_reportSettings = null;
		}

		private static class NativeMethods
		{
			[DllImport("user32", CharSet = CharSet.Auto)]
			private static extern int GetSystemMetrics(int nIndex);
			private const int SM_REMOTESESSION = 0x1000;

			public static bool IsTerminalServerSession
			{
				get
				{
					// GetSystemMetrics returns nonzero for SM_REMOTESESSION inside a remote
					// desktop session; only bit 0 is tested.
					return (GetSystemMetrics(SM_REMOTESESSION) & 0x1) != 0;
				}
			}
		}
		
		public bool IsTerminalServerSession
		{
			get { return NativeMethods.IsTerminalServerSession; }
		}

		private Credentials _credentials;

		public Credentials Credentials
		{
			get
			{
				if (_credentials == null)
				{
					try
					{
						// Read once from the user layer and cached until it is set again or Reload
						// is called.
						_credentials = UserSettings.GetCredentials();
					}
					catch
					{
						if (RaiseException)
							throw;
						return null;
					}
				}
				return _credentials;
			}
			set
			{
				// The cache is cleared before the write, so the next get reads back what the user
				// layer actually stored.
				_credentials = null;
				if (value != null)
					UserSettings.SetCredentials(value);
				else
					UserSettings.RemoveCredentials();
			}
		}

		/// <summary>
		/// Saves RaiseException and forces it on, so each layer's failure arrives as an exception
		/// with a readable message. It stops at the first failing layer, because later layers
		/// depend on earlier ones. For example, a missing machine file yields a single message
		/// "Machine Settings File Not Found: ...". Once all three layers load, every path is
		/// checked and all problems are collected. The saved flag is restored on each return.
		/// </summary>
		public string[] Errors
		{
			get
			{
				bool raiseException = RaiseException;
				RaiseException = true;
				List<string> errors = new List<string>();

				try
				{
					// The discard only triggers the lazy load; the value itself is not needed.
					_ = BaseSettings;
				}
				catch (Exception exception)
				{
					errors.Add(exception.Message);
					RaiseException = raiseException;
					return errors.ToArray();
				}

				try
				{
					_ = MachineSettings;
				}
				catch (Exception exception)
				{
					errors.Add(exception.Message);
					RaiseException = raiseException;
					return errors.ToArray();
				}
				
				try
				{
					_ = ServerSettings;
				}
				catch (Exception exception)
				{
					errors.Add(exception.Message);
					RaiseException = raiseException;
					return errors.ToArray();
				}

				// For each path, null means the entry is absent and a non-null value means the
				// folder is checked on disk; an empty string passes the null test and then fails
				// Directory.Exists.
				var machinePath = MachinePath;
				if (machinePath == null)
				{
					errors.Add("MachinePath Not Found in Machine Settings");
				}
				else if (!Directory.Exists(machinePath))
				{
					errors.Add("Machine Path Not Found: " + machinePath);
				}

				var classicPath = ClassicPath;
				if (classicPath == null)
				{
					errors.Add("ClassicPath Not Found in Machine Settings");
				}
				else if (!Directory.Exists(classicPath))
				{
					errors.Add("Classic Path Not Found: " + classicPath);
				}

				var licensePath = LicensePath;
				if (licensePath == null)
				{
					errors.Add("LicensePath Not Found in Machine Settings");
				}
				else if (!Directory.Exists(licensePath))
				{
					errors.Add("License Path Not Found: " + licensePath);
				}

				var progPath = ProgPath;
				if (progPath == null)
				{
					errors.Add("ProgPath Not Found in Machine Settings");
				}
				else if (!Directory.Exists(progPath))
				{
					errors.Add("Programs Path Not Found: " + progPath);
				}

				var logPath = LogPath;
				if (logPath == null)
				{
					errors.Add("LogPath Not Found in Machine Settings");
				}
				else if (!Directory.Exists(logPath))
				{
					errors.Add("Log Path Not Found: " + logPath);
				}

				var dataPath = DataPath;
				if (dataPath == null)
				{
					errors.Add("DataPath Not Found in Machine Settings");
				}
				else if (!Directory.Exists(dataPath))
				{
					errors.Add("Data Path Not Found: " + dataPath);
				}

				var digitaalDossier = DigitaalDossier;
				if (digitaalDossier == null)
				{
					errors.Add("DigitaalDossier Not Found in Server Settings");
				}
				else if (!Directory.Exists(digitaalDossier))
				{
					errors.Add("DigitaalDossier Path Not Found: " + digitaalDossier);
				}

				RaiseException = raiseException;
				return errors.ToArray();
			}
		}

		public void MakeConfigBase(string serverPath = null, string userPath = null)
        {
			// Copies the registry's machine settings location into the machine layer as
			// MachinePath. This needs both BaseSettings and MachineSettings to load.
			MachineSettings.SetPath(StandardLocation.MachinePath, BaseSettings.GetPath("MachineInstellingen", false));

			if (!string.IsNullOrEmpty(serverPath))
			{
                MachineSettings.SetPath(StandardLocation.ServerPath, serverPath);
				// The cached server layer was opened from the previous server folder, so it is
				// discarded and reopened on the next access.
				_serverSettings = null;
                // Reads the path back through GetPath before creating the folder; unlike the user
                // path below, no ExpandEnvironmentVariables call is made here.
                serverPath = MachineSettings.GetPath(StandardLocation.ServerPath);
                if (!Directory.Exists(serverPath))
					Directory.CreateDirectory(serverPath);
			}

			if (string.IsNullOrEmpty(userPath))
				userPath = DefaultUserPath;
			MachineSettings.SetPath(StandardLocation.UserPath, userPath);
			// The cached user layer is dropped too, since it was opened from the previous user
			// folder.
			_userSettings = null;
			// Directory.Exists and CreateDirectory do not expand %VAR% tokens, and the default
			// contains %APPDATA%, so the path is expanded first.
			userPath = PathExtensions.ExpandEnvironmentVariables(userPath);
			if (!Directory.Exists(userPath))
				Directory.CreateDirectory(userPath);
		}

		/// <summary>
		/// This and the following machine-layer path properties share one pattern. The getter reads
		/// from MachineSettings and, on failure, rethrows or returns null according to
		/// RaiseException. The setter writes straight through without catching.
		/// </summary>
		public string MachinePath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.MachinePath);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.MachinePath, value);
			}
		}

		public string UserPath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.UserPath);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.UserPath, value);
			}
		}

		public string ServerPath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.ServerPath);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.ServerPath, value);
			}
		}

		public string LicensePath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.LicensePath);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.LicensePath, value);
			}
		}

		private const string LicenseFileName = "BRANODEX-License.xml";

		/// <summary>
		/// Appends the license file name only when a folder is known; "X" becomes
		/// "X\BRANODEX-License.xml", while null or empty is returned unchanged.
		/// </summary>
		public string LicenseFile
		{
			get
			{
				var licensePath = LicensePath;
				if (!string.IsNullOrEmpty(licensePath))
					licensePath = Path.Combine(licensePath, LicenseFileName);
				return licensePath;
			}
		}

		public string ProgPath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.ProgPath);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.ProgPath, value);
			}
		}

		public string ClassicPath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.ClassicPath);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.ClassicPath, value);
			}
		}

		private ISettingAccessor _reportSettings;
		
		/// <summary>
		/// Uses the same registry fallback as BaseSettings but under the report subkey, with no
		/// try/catch. A null result is not cached, so each access searches the registry again.
		/// </summary>
		public ISettingAccessor ReportSettings
		{
			get
			{
				if (_reportSettings == null)
				{
					var settingAccessor =
							RegistrySettingAccessor.GetLocalMachineInstance(@"SOFTWARE\WelraLor\BRANODEX-Report")
							?? RegistrySettingAccessor.GetLocalMachineReadOnlyInstance(@"SOFTWARE\WelraLor\BRANODEX-Report");

					if (settingAccessor == null || settingAccessor.ValueOf<string>("RegKeyLevel") == "HKEY_CURRENT_USER")
					{
						settingAccessor =
							RegistrySettingAccessor.GetCurrentUserInstance(@"SOFTWARE\WelraLor\BRANODEX-Report")
							?? RegistrySettingAccessor.GetCurrentUserReadOnlyInstance(@"SOFTWARE\WelraLor\BRANODEX-Report");
					}
					_reportSettings = settingAccessor;
				}
				return _reportSettings;
			}
		}

		public string ReportPath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.ReportPath);
				}
				catch
				{
					if (RaiseException)
						throw;
				}
				return null;
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.ReportPath, value);
			}
		}

		public string ReportLicensePath
		{
			get
			{
				try
				{
					// The null-conditional call returns null when no report key exists, instead of
					// throwing.
					return ReportSettings?.GetPath("Locatie");
				}
				catch
				{
					if (RaiseException)
						throw;
				}
				return null;
			}
			set
			{
				// The comparison with false fails both when ReportSettings is null and when it is
				// read-only, so in those cases the value is silently not written.
				if (ReportSettings?.IsReadOnly == false)
					ReportSettings.SetValueOf("Locatie", value);
			}
		}

		public string PmReportSjabloon
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.PmReportSjabloon);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.PmReportSjabloon, value);
			}
		}

		public string TempPath
		{
			get
			{
				// Read directly from the environment on each call; it is null when TEMP is not
				// set.
				return Environment.GetEnvironmentVariable("TEMP");
			}
		}

		public string LogPath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.LogPath);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.LogPath, value);
			}
		}

		public string DataPath
		{
			get
			{
				try
				{
					return MachineSettings.GetPath(StandardLocation.DataPath);
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
			set
			{
				MachineSettings.SetPath(StandardLocation.DataPath, value);
			}
		}

		public string DocmakerPath
		{
			get
			{
				try
				{
					// A user-level entry overrides the machine-level one. If neither layer has it,
					// or a failure is swallowed, the result is null. The setter always writes to
					// the user layer.
					if (UserSettings.HasPath(StandardLocation.DocmakerPath))
						return UserSettings.GetPath(StandardLocation.DocmakerPath);
					if (MachineSettings.HasPath(StandardLocation.DocmakerPath))
						return MachineSettings.GetPath(StandardLocation.DocmakerPath);
				}
				catch
				{
					if (RaiseException)
						throw;
				}
				return null;
			}
			set
			{
				UserSettings.SetPath(StandardLocation.DocmakerPath, value);
			}
		}

		public string DigitaalDossier
		{
			get
			{
				try
				{
					// nameof makes the key the literal text "DigitaalDossier" in the server layer.
					return ServerSettings.GetPath(nameof(DigitaalDossier));
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
		}

		public string PersoneelsDossier
		{
			get
			{
				try
				{
					return ServerSettings.GetPath(nameof(PersoneelsDossier));
				}
				catch
				{
					if (RaiseException)
						throw;
					return null;
				}
			}
		}

		private string _moduleName;

		public string ModuleName
		{
			get
			{
				if (_moduleName == null)
				{
					try
					{
						// GetEntryAssembly can return null, for example under an unmanaged host,
						// which gives "General". If the call throws while RaiseException is off,
						// the field stays null and is tried again next time; KeyOf then falls back
						// to "General".
						_moduleName = System.Reflection.Assembly.GetEntryAssembly()?.GetModuleName("General") ?? "General";
					}
					catch
					{
						if (RaiseException)
							throw;
					}
				}
				return _moduleName;
			}
		}

		/// <summary>
		/// This is the only read overload that uses a specific layer; the others pass
		/// ConfigLevel.Unknown, which searches every layer.
		/// </summary>
		public T GetVariable<T>(Setter setter, T defaultValue = default)
		{
			if (setter == null)
				throw new ArgumentNullException(nameof(setter));

			string key = KeyOf(setter.Section, setter.SubSection, setter.Variable);

			return ValueOf(setter.Level, key, defaultValue);
		}

		/// <summary>
		/// Always uses the "General" section, not ModuleName, so GetVariable("X") reads
		/// "General.General.X".
		/// </summary>
		public T GetVariable<T>(string variableName, T defaultValue = default)
		{
			string key = KeyOf("General", null, variableName);
			return ValueOf(ConfigLevel.Unknown, key, defaultValue);
		}

		/// <summary>
		/// An empty sectionName becomes ModuleName inside KeyOf; for example, (null, "X") in module
		/// "Orders" reads "Orders.General.X".
		/// </summary>
		public T GetVariable<T>(string sectionName, string variableName, T defaultValue = default)
		{
			string key = KeyOf(sectionName, null, variableName);
			return ValueOf(ConfigLevel.Unknown, key, defaultValue);
		}

		public T GetVariable<T>(string sectionName, string subSectionName, string variableName, T defaultValue = default)
		{
			string key = KeyOf(sectionName, subSectionName, variableName);
			return ValueOf(ConfigLevel.Unknown, key, defaultValue);
		}

		/// <summary>
		/// Returns the value it was given so a call can be used inline; the layer comes from the
		/// setter, unlike the string overloads, which write to User.
		/// </summary>
		public T SetVariable<T>(Setter setter, T value)
		{
			if (setter == null)
				throw new ArgumentNullException(nameof(setter));

			string key = KeyOf(setter.Section, setter.SubSection, setter.Variable);

			SetValueOf(setter.Level, key, value);

			return value;
		}

		public T SetVariable<T>(string variableName, T value)
		{
			string key = KeyOf("General", null, variableName);

			SetValueOf(ConfigLevel.User, key, value);

			return value;
		}

		public T SetVariable<T>(string sectionName, string variableName, T value)
		{
			string key = KeyOf(sectionName, null, variableName);

			SetValueOf(ConfigLevel.User, key, value);

			return value;
		}

		public T SetVariable<T>(string sectionName, string subSectionName, string variableName, T value)
		{
			string key = KeyOf(sectionName, subSectionName, variableName);

			SetValueOf(ConfigLevel.User, key, value);

			return value;
		}

		public T SetVariable<T>(ConfigLevel configLevel, string sectionName, string subSectionName, string variableName, T value)
		{
			string key = KeyOf(sectionName, subSectionName, variableName);

			SetValueOf(configLevel, key, value);

			return value;
		}

		/// <summary>
		/// Removal always targets the user layer, so an entry with the same key in the machine or
		/// server layer stays visible to searching reads.
		/// </summary>
		public void RemoveVariable(string sectionName, string variableName)
		{
			string key = KeyOf(sectionName, null, variableName);
			Remove(ConfigLevel.User, key);
		}

		public void RemoveVariable(string sectionName, string subSectionName, string variableName)
		{
			string key = KeyOf(sectionName, subSectionName, variableName);
			Remove(ConfigLevel.User, key);
		}

		/// <summary>
		/// Builds "section.subsection.variable". For example, ("Print", null, "Copies") gives
		/// "Print.General.Copies". An empty section uses ModuleName and an empty subsection uses
		/// "General". An empty variable name throws ArgumentNullException, as a null one does.
		/// </summary>
		private string KeyOf(string sectionName, string subSectionName, string variableName)
		{
			if (string.IsNullOrEmpty(variableName))
				throw new ArgumentNullException(nameof(variableName));

			if (string.IsNullOrEmpty(sectionName))
				sectionName = ModuleName ?? "General";

			if (string.IsNullOrEmpty(subSectionName))
				subSectionName = "General";

			return string.Concat(sectionName, ".", subSectionName, ".", variableName);
		}

		/// <summary>
		/// Unknown and User both write to the user layer. There is no catch here, so RaiseException
		/// does not affect write failures.
		/// </summary>
		private void SetValueOf<T>(ConfigLevel configLevel, string key, T value)
		{
			if (!Enum.IsDefined(typeof(ConfigLevel), configLevel))
				throw new ArgumentOutOfRangeException(nameof(configLevel), configLevel, "Invalid ConfigLevel");
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException(nameof(key));

			switch (configLevel)
			{
				case ConfigLevel.Server:
					ServerSettings.SetValueOf(key, value);
					break;
				case ConfigLevel.Machine:
					MachineSettings.SetValueOf(key, value);
					break;
				default:
					UserSettings.SetValueOf(key, value);
					break;
			}
		}

		/// <summary>
		/// An explicit level reads only that layer. Unknown checks Has on the user, machine and
		/// server layers in turn, and the first match wins: a key in both machine and server
		/// returns the machine value. If no layer has the key, defaultValue is returned without
		/// calling ValueOf.
		/// </summary>
		private T ValueOf<T>(ConfigLevel configLevel, string key, T defaultValue = default)
		{
			if (!Enum.IsDefined(typeof(ConfigLevel), configLevel))
				throw new ArgumentOutOfRangeException(nameof(configLevel), configLevel, "Invalid ConfigLevel");
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException(nameof(key));

			try
			{
				ISettingAccessor settingAccessor;

				switch (configLevel)
				{
					case ConfigLevel.Server:
						settingAccessor = ServerSettings;
						break;
					case ConfigLevel.Machine:
						settingAccessor = MachineSettings;
						break;
					case ConfigLevel.User:
						settingAccessor = UserSettings;
						break;
					default:
						if (UserSettings.Has(key))
							settingAccessor = UserSettings;
						else if (MachineSettings.Has(key))
							settingAccessor = MachineSettings;
						else if (ServerSettings.Has(key))
							settingAccessor = ServerSettings;
						else
							return defaultValue;
						break;
				}

				return settingAccessor.ValueOf<T>(key, defaultValue);
			}
			catch
			{
				// Argument validation sits above the try, so invalid levels and empty keys throw
				// even when RaiseException is off.
				if (RaiseException)
					throw;
				return defaultValue;
			}
		}

		/// <summary>
		/// Follows the same level routing as SetValueOf: Unknown, User and any other level remove
		/// from the user layer.
		/// </summary>
		private void Remove(ConfigLevel configLevel, string key)
		{
			if (!Enum.IsDefined(typeof(ConfigLevel), configLevel))
				throw new ArgumentOutOfRangeException(nameof(configLevel), configLevel, "Invalid ConfigLevel");
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException(nameof(key));

			switch (configLevel)
			{
				case ConfigLevel.Server:
					ServerSettings.Remove(key);
					break;
				case ConfigLevel.Machine:
					MachineSettings.Remove(key);
					break;
				default:
					UserSettings.Remove(key);
					break;
			}
		}

		/// <summary>
		/// Does no Enum.IsDefined check, so any level other than Server or Machine, including an
		/// undefined value, writes to the user layer.
		/// </summary>
		public void SetPad(ConfigLevel configLevel, StandardLocation standardLocation, string path)
		{
			switch (configLevel)
			{
				case ConfigLevel.Server:
					ServerSettings.SetPath(standardLocation, path);
					break;
				case ConfigLevel.Machine:
					MachineSettings.SetPath(standardLocation, path);
					break;
				default:
					UserSettings.SetPath(standardLocation, path);
					break;
			}
		}	
		
		/// <summary>
		/// Defaults to true, and because Current is shared, changing it affects every caller.
		/// </summary>
		public bool RaiseException { get; set; } = true;
	}
}
