/*
 * Stores settings as values of one opened registry key under the local machine or current user
 * hive. The four factory methods pick the hive and whether write access is asked for, and all of
 * them go through Open. Open gives null instead of throwing when the key is missing or access is
 * denied, so callers must check for null. IsReadOnly is true exactly when the key was opened
 * without write access.
 */
using System;
using System.Security;
using Microsoft.Win32;

namespace BRANODEX.Services
{
    /// <summary>
    /// Settings kept as values of a registry key.
    /// </summary>
    public class RegistrySettingAccessor : SettingAccessor
    {
        private readonly RegistryKey _key;
        private readonly bool _readOnly;

        private RegistrySettingAccessor(RegistryKey key, bool readOnly)
        {
            _key = key;
            _readOnly = readOnly;
        }

        public static RegistrySettingAccessor GetLocalMachineInstance(string subKey)
        {
            return Open(Registry.LocalMachine, subKey, true);
        }

        public static RegistrySettingAccessor GetLocalMachineReadOnlyInstance(string subKey)
        {
            return Open(Registry.LocalMachine, subKey, false);
        }

        public static RegistrySettingAccessor GetCurrentUserInstance(string subKey)
        {
            return Open(Registry.CurrentUser, subKey, true);
        }

        public static RegistrySettingAccessor GetCurrentUserReadOnlyInstance(string subKey)
        {
            return Open(Registry.CurrentUser, subKey, false);
        }

        /// <summary>
        /// Null when the key is missing or can't be opened with the asked access.
        /// </summary>
        private static RegistrySettingAccessor Open(RegistryKey root, string subKey, bool writable)
        {
            try
            {
                RegistryKey key = root.OpenSubKey(subKey, writable);
                return key == null ? null : new RegistrySettingAccessor(key, !writable);
            }
            catch (Exception exception) when (exception is SecurityException || exception is UnauthorizedAccessException)
            {
                return null;
            }
        }

        public override bool IsReadOnly => _readOnly;

        protected override string Read(string key)
        {
            // Expandable values come back with %NAME% left as stored, so expansion happens once,
            // in GetPath; non-string values such as numbers are turned into their text.
            return _key.GetValue(key, null, RegistryValueOptions.DoNotExpandEnvironmentNames)?.ToString();
        }

        protected override void Write(string key, string value)
        {
            _key.SetValue(key, value);
        }

        public override void Remove(string key)
        {
            // Passing false means a missing value is ignored instead of throwing.
            _key.DeleteValue(key, false);
        }
    }
}
