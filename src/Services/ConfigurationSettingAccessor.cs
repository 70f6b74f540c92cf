/*
 * Holds settings as a list of key and value pairs loaded from, and saved to, an XML file through
 * one XmlSerializer for ConfigurationModel. GetInstance reads an existing file once, and CreateNew
 * starts from an empty model and writes it straight away. Reads only search the in-memory list,
 * and every Write or Remove rewrites the whole file. Changes made to the file by others after
 * loading are therefore not seen, and the next save overwrites them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BRANODEX.Services
{
    /// <summary>
    /// Settings kept in an XML settings file; every change is written back to the file.
    /// </summary>
    public class ConfigurationSettingAccessor : SettingAccessor
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ConfigurationModel));

        private readonly string _filePath;
        private readonly ConfigurationModel _model;

        private ConfigurationSettingAccessor(string filePath, ConfigurationModel model)
        {
            _filePath = filePath;
            _model = model;
            // A null settings list is replaced by an empty one, so Find, Add and RemoveAll need no
            // null checks.
            _model.ApplicationSettings = _model.ApplicationSettings ?? new List<ApplicationSettingModel>();
        }

        public static ConfigurationSettingAccessor GetInstance(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                return new ConfigurationSettingAccessor(filePath, (ConfigurationModel)Serializer.Deserialize(stream));
            }
        }

        public static ConfigurationSettingAccessor CreateNew(string filePath)
        {
            var accessor = new ConfigurationSettingAccessor(filePath, new ConfigurationModel());
            accessor.Save();
            return accessor;
        }

        public override bool IsReadOnly => false;

        private ApplicationSettingModel Find(string key)
        {
            // The first entry with the key wins for Read and Write, while Remove drops every entry
            // with that key.
            return _model.ApplicationSettings.FirstOrDefault(setting => setting?.Key == key);
        }

        protected override string Read(string key)
        {
            return Find(key)?.Value;
        }

        protected override void Write(string key, string value)
        {
            var setting = Find(key);
            if (setting == null)
                _model.ApplicationSettings.Add(new ApplicationSettingModel { Key = key, Value = value });
            else
                setting.Value = value;
            Save();
        }

        public override void Remove(string key)
        {
            _model.ApplicationSettings.RemoveAll(setting => setting?.Key == key);
            Save();
        }

        private void Save()
        {
            // File.Create replaces the file's whole content with the serialized model.
            using (var stream = File.Create(_filePath))
            {
                Serializer.Serialize(stream, _model);
            }
        }
    }
}
