/*
 * Turns each accessor's plain text storage into typed values. ValueOf and SetValueOf convert
 * through the type's TypeDescriptor converter with the invariant culture, so stored numbers read
 * the same whatever the machine's culture is. Paths are string values stored under a
 * StandardLocation member's name and are expanded on reading by default.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BRANODEX.Services
{
    /// <summary>
    /// Conversion and path logic shared by the accessors; each one only stores text by key.
    /// </summary>
    public abstract class SettingAccessor : ISettingAccessor
    {
        public abstract bool IsReadOnly { get; }

        /// <summary>
        /// The stored text, or null when the key is missing.
        /// </summary>
        protected abstract string Read(string key);

        protected abstract void Write(string key, string value);

        public abstract void Remove(string key);

        public bool Has(string key)
        {
            // An empty string still counts as present.
            return Read(key) != null;
        }

        public T ValueOf<T>(string key, T defaultValue = default)
        {
            string text = Read(key);
            if (text == null)
                return defaultValue;

            try
            {
                // For int?, the converter turns "12" into 12; text such as "veel" asked as int
                // fails, and any failure becomes a ConversionException naming the text, the key
                // and the type.
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, text);
            }
            catch (Exception)
            {
                throw new ConfigService.ConversionException($"Value \"{text}\" of \"{key}\" can't be converted to {typeof(T).Name}");
            }
        }

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public void SetValueOf<T>(string key, T value)
        {
            // Only reference and nullable types can be null here; for other value types this
            // always writes.
            if (value == null)
                Remove(key);
            else
                Write(key, TypeDescriptor.GetConverter(typeof(T)).ConvertToString(null, CultureInfo.InvariantCulture, value));
        }

        public string GetPath(string key, bool expand = true)
        {
            string path = ValueOf<string>(key);
            return expand ? PathExtensions.ExpandEnvironmentVariables(path) : path;
        }

        public string GetPath(StandardLocation standardLocation)
        {
            // For example, LogPath is read from the key "LogPath".
            return GetPath(standardLocation.ToString());
        }

        public void SetPath(StandardLocation standardLocation, string path)
        {
            SetValueOf(standardLocation.ToString(), path);
        }

        public bool HasPath(StandardLocation standardLocation)
        {
            return Has(standardLocation.ToString());
        }
    }
}
