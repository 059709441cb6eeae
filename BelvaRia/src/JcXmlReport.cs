/*
 * Rewrites label fields of one report in a report-definition XML file held by JcXmlFile.
 * TranslateLabels checks that a Reports node exists, finds the Report whose Name matches, and
 * passes each of its Fields/Field nodes to TranslateLabel. TranslateLabel replaces the Text of
 * fields whose Name ends in "Lbl" with either the product name and version or a field alias. The
 * changes are made to the in-memory document.
 */
using System;
using System.Xml;
using System.Xml.Schema;

namespace BelvaRia
{
	/// <summary>
	/// Aktualisierung Report-Definitionen auf spezielle Erfordernisse
	/// </summary>
	public class JcXmlReport : JcXmlFile
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="fileName"></param>
		public JcXmlReport(string fileName) : base(fileName)
		{
		}

		/// <summary>
		/// Ersetzen von Label mit Text-Werten
		/// </summary>
		public void TranslateLabels(string reportName) // z.B. JcVersionLbl -> 'Team 2.0.2.3'
		{
			XmlDocument xd = Xml;
			string xPath = "Reports";
			
			XmlNode reports = xd.SelectSingleNode(xPath);
			if (reports == null)
			{
				throw new JcException(JcErrorLevel.Warning, "XML Datei " + FileName + " ist keine gültige Report-Definitionsdatei");
			}

			// The descendant axis finds a matching Report anywhere in the document, and the first
			// match is used.
			xPath = "descendant::Report[Name=" + XPathLiteral(reportName) + "]";
			XmlNode report = xd.SelectSingleNode(xPath);
			if (report == null)
			{
				throw new JcException(JcErrorLevel.Warning, "In der Report Definition ist kein Report mit dem Namen " + reportName + " enthalten");
			}
			XmlNodeList fields = report.SelectNodes("Fields/Field");
			if (fields.Count > 0)
			{
				foreach (XmlNode field in fields)
				{
					TranslateLabel(field);
				}
			}
		}

		/// <summary>
		/// Wert als XPath-Zeichenkettenliteral darstellen
		/// </summary>
		private static string XPathLiteral(string value)
		{
			if (value == null)
			{
				return "''";
			}
			if (value.IndexOf('\'') < 0)
			{
				return "'" + value + "'";
			}
			if (value.IndexOf('"') < 0)
			{
				return "\"" + value + "\"";
			}
			// Quotes the value so that any mix of quote characters stays literal; for example
			// a'b"c becomes concat('a', "'", 'b"c').
			return "concat('" + value.Replace("'", "', \"'\", '") + "')";
		}

		/// <summary>
		/// Translating eines einzelnen Feldes
		/// </summary>
		protected virtual void TranslateLabel(XmlNode field)
		{
			if (field != null)
			{
				string xPath = "Name";
				XmlNode nl = field.SelectSingleNode(xPath);
				if (nl != null)
				{
					string fieldName = nl.InnerText;

					if (fieldName.EndsWith("Lbl"))
					{
						xPath = "Text";
						nl = field.SelectSingleNode(xPath);
						if (nl != null)
						{
							string text = "";
							if (fieldName.StartsWith("JcVersion")) // "JcVersionLbl" -> "Team 2.0.2.3"
							{
								text = JcContext.License.ProduktName + " " + JcContext.License.VersionInfo.AssemblyShortVersion;
							}
							else // z.B. "NameLbl" -> "XXX-Bezeichnung"
							{
								// Removes the three-letter "Lbl" suffix, so "NameLbl" looks up the
								// alias of "Name", with "Name" itself as the fallback.
								fieldName = fieldName.Substring(0, fieldName.Length - 3);
								text = JcContext.FieldAlias(fieldName, fieldName);
							}
							nl.InnerText = text;
						}
					}
				}
			}
		}
	}

}
