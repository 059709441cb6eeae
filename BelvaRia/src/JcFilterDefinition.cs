/*
 * Holds a filter as two strings, a value string and an inactive string, and converts them to and
 * from a small XML document. GetFilterDefXml writes a FilterDefinition root with ValueString and
 * InactiveString child elements. SetFilterDef reads the same element names back, so the two
 * methods form a round trip. A parse failure shows a warning instead of throwing, and both strings
 * stay empty.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcFilterDefinition.
	/// </summary>
	public class JcFilterDefinition
	{
		/// <summary>
		/// Both default to empty; the XML constructor clears them again in SetFilterDef.
		/// </summary>
		private string filterValueString="";
		private string inactiveFilterString="";

		public JcFilterDefinition(string filterValueString, string inactiveFilterString)
		{
			this.filterValueString = filterValueString;
			this.inactiveFilterString= inactiveFilterString;
		}

		public JcFilterDefinition(string xmlDef)
		{
			SetFilterDef(xmlDef);
		}



		public string FilterValueString
		{
			get
			{
				return filterValueString;
			}
			set
			{
				filterValueString = value;
			}
		}

		public string InactiveFilterString
		{
			get
			{
				return inactiveFilterString;
			}
			set
			{
				inactiveFilterString = value;
			}
		}


		public string GetFilterDefXml()
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(	 "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>\n" +
														 "<FilterDefinition>\n" +
														 "</FilterDefinition>");
			XmlNode docNode;
			docNode = xmlDocument.DocumentElement;
			XmlElement xmlElement;

			 // Value String
			xmlElement = xmlDocument.CreateElement("ValueString");
			// InnerText escapes characters such as < and &, so filter text containing them
			// survives the round trip.
			xmlElement.InnerText=FilterValueString;
			docNode.AppendChild(xmlElement);

			// Inactive String
			xmlElement = xmlDocument.CreateElement("InactiveString");
			xmlElement.InnerText=InactiveFilterString;
			docNode.AppendChild(xmlElement);

			return xmlDocument.OuterXml;
		}

		public void SetFilterDef(string xmlDef)
		{
			// Both strings are cleared first, so an empty input or a failed parse keeps no values
			// from an earlier call.
			inactiveFilterString="";
			filterValueString="";

			if (xmlDef!="")
			{
				
				XmlDocument syntaxdocument = new XmlDocument();
				// With no resolver the parser does not fetch external DTDs or entities.
				syntaxdocument.XmlResolver = null;

				try
				{
					syntaxdocument.LoadXml(xmlDef);

					XmlElement syntaxRoot = syntaxdocument.DocumentElement;

					XPathNavigator rootNavigator = syntaxRoot.CreateNavigator();
					XPathNodeIterator childIterator = rootNavigator.SelectChildren(XPathNodeType.Element);

					// A root without child elements counts as invalid and goes to the warning
					// below.
					if (childIterator.Count==0)
						throw new Exception("XML Definition enthält keine Unterlemente.");

	
					while(childIterator.MoveNext())
					{
						// Unknown element names are ignored; if an element appears twice, the last
						// one wins.
						switch(childIterator.Current.Name) 
						{
							case "ValueString":
								filterValueString=childIterator.Current.Value;
								break;
							case "InactiveString":
								inactiveFilterString=childIterator.Current.Value;
								break;
						}
					}

				}
				catch (System.Exception caught)
				{
					String mString;
					mString = "Filterdefinition konnte nicht interpretiert werden.";
					// Only system administrators see the exception message, appended on a new
					// line.
					if(JcContext.CurrentUser.Sysadmin)
						mString = mString + "\n" + caught.Message;

					JcContext.MessageBoxOkWarning(mString);
				}
			}
		}

	}
}
