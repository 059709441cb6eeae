/*
 * Reads and writes application settings kept as add elements with key and value attributes under
 * configuration/appSettings, in the XML document that the base class exposes as Xml. SetSetting
 * changes that document in memory: it updates the first matching entry or appends a new one.
 * AllSettings collects every entry.
 */
using System;
using System.Xml;

namespace BelvaRia
{
	/// <summary>
	/// Konfigurationsdatei für Anwendung
	/// </summary>
	public class JcConfigFile : JcXmlFile
	{
		#region Public Methods
		public JcConfigFile(string filename): base(filename)
		{
		}

		public void SetSetting(string key, string val)
		{
			XmlDocument xml = this.Xml;
			string path = "configuration/appSettings/add";
			XmlNode node = null;
			foreach (XmlNode candidate in xml.SelectNodes(path))
			{
				XmlElement candidateElement = candidate as XmlElement;
				// A null key is compared as an empty string, so it matches an entry whose key
				// attribute is empty.
				if (candidateElement != null && candidateElement.HasAttribute("key") && candidateElement.GetAttribute("key") == (key == null ? "" : key))
				{
					node = candidate;
					break;
				}
			}
			
			if (node == null)
			{
				path = "configuration/appSettings";
				// The configuration/appSettings element must exist; otherwise pnode is null and
				// AppendChild throws.
				XmlNode pnode = xml.SelectSingleNode(path);
				node = xml.CreateNode(XmlNodeType.Element, "add", xml.NamespaceURI);
				XmlAttribute attr = (XmlAttribute)xml.CreateNode(XmlNodeType.Attribute,  "key",  xml.NamespaceURI);			
				// A null key is stored here as the attribute's value, whereas the search above
				// treated it as an empty string.
				attr.Value = key;
				node.Attributes.Append(attr);
				attr = (XmlAttribute)xml.CreateNode(XmlNodeType.Attribute,  "value",  xml.NamespaceURI);			
				attr.Value = val;
				node.Attributes.Append(attr);
				pnode.AppendChild(node);
			}
			else
			{
				XmlElement element = (XmlElement)node;
				element.SetAttribute("value", val);
			}
		}


		/// <summary>
		/// Returns an empty collection when there is no document or no appSettings element. Each
		/// add child becomes one entry, and only add elements count. For example, an entry with key
		/// "Db" and no value attribute yields ("Db", "").
		/// </summary>
		public JcNameValueCollection AllSettings()
		{
			JcNameValueCollection nvc = new JcNameValueCollection();
			XmlDocument xml = this.Xml;

			if (xml != null)
			{
				string path = "configuration/appSettings";
				XmlNode node = xml.SelectSingleNode(path);

				if (node != null)
				{
					XmlNodeList nodes = node.ChildNodes;
					foreach (XmlNode n in nodes)
					{
						if (n.Name == "add")
						{
							string key = "";
							string val = "";
							foreach (XmlAttribute attr in n.Attributes)
							{
								switch (attr.Name)
								{
									case "key" :
										key = attr.Value;
										break;
									case "value" :
										val = attr.Value;
										break;
								}
							}
							// Entries whose key is empty or missing are skipped.
							if (key != "")
							{
								nvc.Add(key, val);
							}
						}
					}
				}
			}

			return nvc;
		}

		#endregion

	}
}
