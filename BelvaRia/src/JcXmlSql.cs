/*
 * Loads the SQL text templates of one SQL domain as XML, either from a file under the configured
 * XML path or from a string resource of the entry assembly, and turns each named text into a
 * JcSqlTextBuilder in a caller's collection. LoadXml must run before AddSqlBuilders, because
 * AddSqlBuilders reads the document that LoadXml puts into the xml field. Source starts from the
 * context default and LoadXml may switch it from Auto to File or Resource. Every validation
 * failure is raised as JcException and rewrapped with the domain name.
 */
using System;
using System.Xml;

namespace BelvaRia
{
	public class JcXmlSql
	{
		//##########
		//#
		//# Konstruktoren:
		//#
		//##########

		public JcXmlSql( string domain)
		{
			// An empty domain is rejected because it becomes both the file name part and the key
			// prefix of every builder.
			if (domain != "")
			{
				sqlDomain = domain;
			}
			else
			{
				// Leere Domain ist nicht erlaubt
				throw new JcException(JcErrorLevel.Error, "JcXmlSql: Leere SQL-Domain übergeben");
			}
		}

		//##########
		//#
		//# Methoden:
		//#
		//##########

		#region XML to SQL Text

		public void AddSqlBuilders(JcSqlTextBuilderCollection builderCollection)
		{
			try
			{
				#region XmlDocument, Check on Root and Get Text

				// If LoadXml was never called this is null, so the DocumentElement access throws
				// and surfaces through the general catch at the end.
				XmlDocument xmlDoc = Xml;
				if (xmlDoc.DocumentElement.Name != "texts")
				{
					throw new JcException(JcErrorLevel.Error, "Text " + SqlDomain + " (Quelle: " + Source.ToString() + ") ist kein gültiger XML-SQL Text");
				}

				#endregion

				#region Iterate Texts (SQL Texts)

				int _count;
				System.Xml.XPath.XPathNavigator navigator = xmlDoc.DocumentElement.CreateNavigator();
				System.Xml.XPath.XPathNodeIterator iterText = navigator.SelectChildren("text", "");
				// Count does not advance the iterator, so the loop below still starts before the
				// first text element.
				_count = iterText.Count;
				if (_count == 0)
				{
					throw new JcException(JcErrorLevel.Error, "Kein XML-SQL Text enthalten.");
				}
				int iTextCount = 0;
				while (iterText.MoveNext())
				{
					// One-based position of the text, used only in error messages.
					iTextCount ++;

					//Check on Attribute "name"
					string textName = iterText.Current.GetAttribute("name", "");
					if (textName.Length == 0)
					{
						throw new JcException(JcErrorLevel.Error, iTextCount.ToString() + ". Text enthält kein \"name\"-Attribut");
					}

					// Each text gets its own builder, stored under the key domain_name; for
					// example, domain "Orders" with name "ByDate" gives "Orders_ByDate".
					JcSqlTextBuilder builder = new JcSqlTextBuilder();

					//Computed name: SqlDomain + textName as Key
					string builderKey = SqlDomain + "_" + textName;

					#region Iterate Elements

					#region Template

					//Check Template-Element
					System.Xml.XPath.XPathNodeIterator iterElements = iterText.Current.SelectChildren("template", "");
					_count = iterElements.Count;
					if (_count == 0)
					{
						throw new JcException(JcErrorLevel.Error, iTextCount.ToString() + ". Text enthält kein kein \"template\"-Element");
					}
					if (_count > 1)
					{
						throw new JcException(JcErrorLevel.Error, iTextCount.ToString() + ". Text enthält mehr als ein \"template\"-Element");
					}

					//Check on first "template"
					iterElements.MoveNext();
					// Value joins the text of all descendant nodes, so any markup inside the
					// template is flattened into plain text.
					string template = iterElements.Current.Value;
					if (template.Length == 0)
					{
						throw new JcException(JcErrorLevel.Error, iTextCount.ToString() + ". Text enthält ein leeres \"template\"-Element");
					}

					builder.Template = template;

					#endregion

					#region Replacements

					//Check Replacement-Element
					iterElements = iterText.Current.SelectChildren("replacements", "");
					_count = iterElements.Count;
					if (_count > 1)
					{
						throw new JcException(JcErrorLevel.Error, iTextCount.ToString() + ". Text enthält mehr als ein \"replacements\"-Element");
					}
					// The replacements block is optional; without it the builder is added with no
					// replacements.
					if (_count == 1)
					{
						//Check on first "replacements"
						iterElements.MoveNext();
						System.Xml.XPath.XPathNodeIterator iterReplacements = iterElements.Current.SelectChildren("replacement", "");
						AddReplacements(builder, iterReplacements, builderKey);
					}

					#endregion

					#endregion

					//Add Builder
					if (builderKey.Length > 0 && builder != null)
					{
						builderCollection.Add(builderKey, builder);
					}
				}

				#endregion

			}
			catch (JcException jcx)
			{
				// The inner FullMessage follows a newline, so domain prefixes stack when errors
				// come from nested calls.
				throw new JcException(JcErrorLevel.Error, "Problem mit XML-SQL " + SqlDomain + "\n" + jcx.FullMessage);
			}
			catch (Exception ex)
			{
				// Any other exception keeps only its Message and loses its type and stack.
				throw new JcException(JcErrorLevel.Error, "Unerwartetes Problem mit XML-SQL " + SqlDomain + "\n" + ex.Message);
			}

		}

		private void AddReplacements(JcSqlTextBuilder builder, System.Xml.XPath.XPathNodeIterator iterReplacements, string builderKey)
		{		

			while (iterReplacements.MoveNext())
			{
				// With an empty name this selects child elements of any name in no namespace, so
				// the switch below sees every child element.
				System.Xml.XPath.XPathNodeIterator children = iterReplacements.Current.SelectChildren("", "");
				// A replacement element without children is skipped silently.
				if (children.Count > 0)
				{
					string searchText = "";
					string actionText = "";
					string param = "";
					string childName;
					JcTextReplacement rplc;

					while (children.MoveNext())
					{
						childName = children.Current.Name;
						switch (childName)
						{
							// Unlike search, a repeated action or parameter is not rejected; the
							// last value wins.
							case "search" :
								if (searchText != "")
								{
									throw new JcException(JcErrorLevel.Error, "Das search-Element \"" + searchText + "\" kommt in SQL-Text " + builderKey + " mehrfach vor.");
								}
								searchText = children.Current.Value;
								break;
							case "action" :
								actionText = children.Current.Value;
								break;
							case "parameter" :
								param = children.Current.Value;
								break;
							default :
								throw new JcException(JcErrorLevel.Error, "SQL-Text " + builderKey + " enthält das unbekannte Element \"" + childName + "\".");
						}
					}
					//Check search and action
					if (searchText == "")
					{
						throw new JcException(JcErrorLevel.Error, "Bei den Replacements von SQL-Text " + builderKey + " fehlt ein \"search\"-Element.");
					}
					// Search and action are required, while parameter may stay empty.
					if (actionText == "")
					{
						throw new JcException(JcErrorLevel.Error, "Bei den Replacements von SQL-Text " + builderKey + " fehlt ein \"action\"-Element.");
					}
					//Add Replacement
					rplc = new JcTextReplacement(searchText, actionText, param);
					builder.Replacements.Add(rplc);
				}
			}
		}


		#endregion

		//##########
		//#
		//# Properties:
		//#
		//##########

		public string SqlDomain
		{
			get{return sqlDomain;}
		}

		public XmlDocument Xml
		{
			get{return xml;}
		}

		// Field
		private XmlDocument xml;
		private string sqlDomain = "";
		/// <summary>
		/// Taken from the context default when the object is created; set Source before LoadXml to
		/// override it.
		/// </summary>
		private JcXmlSqlSourceEnum source = JcContext.XmlSqlSource;
		#region Source Property



		public JcXmlSqlSourceEnum Source
		{
			get
			{
				return source;
			}
			set
			{
				source = value;
			}
		}
		#endregion

		//##########
		//#
		//# Methoden
		//#
		//##########

		#region Load XML

		
		public void LoadXml()
		{
			// A missing file counts as an error only when the context setting itself is File,
			// which lets Auto fall back to the resource.
			JcXmlSqlSourceEnum contextSource = JcContext.XmlSqlSource;

			#region Load DOM from File

			// Set the XML Document to empty
			xml = null;

			if (Source != JcXmlSqlSourceEnum.Resource)
			{
				bool FileNotFoundError = (contextSource == JcXmlSqlSourceEnum.File);
				string _fileName = Filename(FileNotFoundError);
				if (_fileName.Length > 0)
				{
					// DOM aus Datei laden
					Source = JcXmlSqlSourceEnum.File;
					xml = new XmlDocument();
					// With no resolver, external references in the document are not fetched.
					xml.XmlResolver = null;
					try
					{
						xml.Load(_fileName);
					}
					catch (Exception ex)
					{
						throw new JcException(JcErrorLevel.Error, "Fehler beim Lesen der XML-SQL Datei " + _fileName + ".", ex);

					}
				}
				else if (Source == JcXmlSqlSourceEnum.Auto)
				{
					// Aus XML Datei wird nicht gelesen. Versuch, es aus Resourcen-Datei zu lesen.
					Source = JcXmlSqlSourceEnum.Resource;
				}
			}

			#endregion

			#region Load DOM from Resource

			if (Source == JcXmlSqlSourceEnum.Resource)
			{
				//Resourcen-Namen der Datei mit den XML-SQL-Texten abholen
				string resourceName = JcContext.XmlSqlRessourceName;
				if (resourceName.Length == 0)
				{
					throw new JcException(JcErrorLevel.Error, "XML-SQL Resourcen-Name nicht definiert.");
				}
				System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(resourceName, System.Reflection.Assembly.GetEntryAssembly());
				try
				{
					// The whole XML document is the resource string stored under the domain name.
					string resourceText = resourceManager.GetString(SqlDomain);
					xml = new XmlDocument();
					xml.XmlResolver = null;
					xml.LoadXml(resourceText);
				}
				catch (Exception ex)
				{
					throw new JcException(JcErrorLevel.Error, "Fehler beim Lesen der XML-SQL Ressource " + resourceName + ".", ex);
				}
			}

			#endregion

		}
		#endregion

		#region Private Methods


		private string Filename( bool fileNotFoundError)
		{
			string filePath = "";
			// Name des Datei mit den XML-SQL-Texten
			filePath = JcContext.XmlPath;
			// An empty XmlPath returns an empty name without an error, even when fileNotFoundError
			// is set.
			if (filePath.Length > 0)
			{
				// With XmlPath "C:\Data" and domain "Orders" this gives "C:\Data\SqlOrders.xml";
				// the backslash separator is fixed.
				filePath = filePath + "\\Sql" + SqlDomain + ".xml";

				if (!System.IO.File.Exists(filePath))
				{
					string msg = "XML-SQL Datei \"" + filePath + "\" nicht gefunden.";
					// The empty name tells LoadXml that no file is available.
					filePath = "";
					if (fileNotFoundError)
					{
						throw new JcException(JcErrorLevel.Error, msg);
					}
				}
			}
			return filePath;
		}
		#endregion

	}
}
