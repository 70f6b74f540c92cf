/*
 * Maps the root configuration XML element for XmlSerializer, exposing the entries in its
 * appSettings list as ApplicationSettingModel items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRANODEX.Services
{
	[Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute("configuration", Namespace = "", IsNullable = false)]
	public class ConfigurationModel
	{
		[XmlArray("appSettings", IsNullable = false)]
		[XmlArrayItem("add", IsNullable = true)]
		public List<ApplicationSettingModel> ApplicationSettings { get; set; }
	}
}
