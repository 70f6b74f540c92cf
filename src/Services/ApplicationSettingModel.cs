/*
 * Holds one key and value pair that XML serialization maps to the key and value attributes of an
 * element.
 */
using System;
using System.Xml.Serialization;

namespace BRANODEX.Services
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "")]
    public class ApplicationSettingModel
    {
        [XmlAttribute("key")]
        public string Key { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
