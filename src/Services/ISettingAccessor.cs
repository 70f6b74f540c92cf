namespace BRANODEX.Services
{
    /// <summary>
    /// One layer of settings: a registry key or a settings file.
    /// </summary>
    public interface ISettingAccessor
    {
        bool IsReadOnly { get; }

        bool Has(string key);

        /// <summary>
        /// A missing key gives defaultValue; stored text that can't be converted to T throws
        /// ConfigService.ConversionException.
        /// </summary>
        T ValueOf<T>(string key, T defaultValue = default);

        void SetValueOf<T>(string key, T value);

        void Remove(string key);

        /// <summary>
        /// The stored path, with its environment variables expanded unless expand is false.
        /// </summary>
        string GetPath(string key, bool expand = true);

        string GetPath(StandardLocation standardLocation);

        void SetPath(StandardLocation standardLocation, string path);

        bool HasPath(StandardLocation standardLocation);
    }
}
