// Stand-in for the association's web portal, which cannot be reached here. It answers the
// requests of QuavoVo (D2rRequestBase) from files, nothing is canned:
//   POST http://127.0.0.1:<port>/<any path>, form fields aktion, benutzer, passwort[, version, item]
//   (fields of the URL query are read too).
//   <dataDirectory>/<IDVeranstaltung>.xml: root Veranstaltung, direct children = import sections.
//   Users: benutzer.xml beside the exe: <benutzer><user name=".." passwort=".."/></benutzer>.
// Answer: <PortalAntwort><Fehlercode/><Fehlermeldung/><Daten/></PortalAntwort>
//   Fehlercode 0 ok, 1 user/password, 2 unknown aktion, 3 unknown competition,
//   4 unsupported version, 5 any other failure in the portal.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace QuavoVoPortal
{
	public class PortalServer
	{
		private int port;
		private string dataDirectory;
		private string usersFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "benutzer.xml");
		private HttpListener listener;

		public PortalServer(int port, string dataDirectory)
		{
			this.port = port;
			this.dataDirectory = dataDirectory;
		}

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Thread thread = new Thread(new ThreadStart(Run));
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Run()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return; // Stop()
				}

				XmlDocument answer = NewAnswer();
				try
				{
					Answer(ReadFields(context.Request), answer);
				}
				catch (Exception x)
				{
					answer = NewAnswer();
					SetError(answer, 5, "Fehler im Portal: " + x.Message);
				}

				try
				{
					XmlWriterSettings settings = new XmlWriterSettings();
					settings.Encoding = new UTF8Encoding(false);
					settings.Indent = true;
					MemoryStream buffer = new MemoryStream();
					using (XmlWriter writer = XmlWriter.Create(buffer, settings))
					{
						answer.Save(writer);
					}
					byte[] bytes = buffer.ToArray();
					context.Response.ContentType = "text/xml; charset=utf-8";
					context.Response.ContentLength64 = bytes.Length;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
					// client gone
				}
			}
		}

		private void Answer(Hashtable fields, XmlDocument answer)
		{
			if (!UserValid((string)fields["benutzer"], (string)fields["passwort"]))
			{
				SetError(answer, 1, "Unbekannter Benutzer oder falsches Kennwort.");
				return;
			}

			XmlNode daten = answer.DocumentElement.SelectSingleNode("Daten");
			string aktion = (string)fields["aktion"];

			if (aktion == "liste")
			{
				ArrayList files = new ArrayList(Directory.GetFiles(dataDirectory, "*.xml"));
				files.Sort();
				foreach (string file in files)
				{
					long id;
					if (!Int64.TryParse(Path.GetFileNameWithoutExtension(file), out id))
						continue;
					XmlNode name = LoadData(file).DocumentElement.SelectSingleNode("Competition/comName");
					XmlElement wettkampf = answer.CreateElement("Wettkampf");
					AddText(wettkampf, "IDVeranstaltung", id.ToString());
					AddText(wettkampf, "Veranstaltungsname", name != null ? name.InnerText : "");
					daten.AppendChild(wettkampf);
				}
			}
			else if (aktion == "details")
			{
				string version = (string)fields["version"];
				if (version != "400" && version != "600" && version != "620")
				{
					SetError(answer, 4, "Die Version '" + version + "' wird nicht unterstützt (400, 600, 620).");
					return;
				}

				string item = (string)fields["item"];
				long id;
				string file = Int64.TryParse(item, out id) ? Path.Combine(dataDirectory, id + ".xml") : null;
				if (file == null || !File.Exists(file))
				{
					SetError(answer, 3, "Unbekannte Veranstaltung '" + item + "'.");
					return;
				}

				foreach (XmlNode section in LoadData(file).DocumentElement.ChildNodes)
				{
					if (section is XmlElement)
						daten.AppendChild(answer.ImportNode(section, true));
				}
			}
			else
			{
				SetError(answer, 2, "Unbekannte Aktion '" + aktion + "'.");
			}
		}

		private bool UserValid(string name, string password)
		{
			if (name == null || password == null)
				return false;
			XmlDocument users = new XmlDocument();
			users.Load(usersFile);
			foreach (XmlElement user in users.DocumentElement.SelectNodes("user"))
			{
				if (user.GetAttribute("name") == name && user.GetAttribute("passwort") == password)
					return true;
			}
			return false;
		}

		// Comments would become import variables in QuavoVo, so they are not passed on.
		private static XmlDocument LoadData(string file)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.IgnoreWhitespace = true;
			XmlDocument doc = new XmlDocument();
			using (XmlReader reader = XmlReader.Create(file, settings))
			{
				doc.Load(reader);
			}
			return doc;
		}

		// Form fields of the URL query and of the body (application/x-www-form-urlencoded).
		private static Hashtable ReadFields(HttpListenerRequest request)
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			Hashtable fields = new Hashtable();
			foreach (string pair in (request.Url.Query.TrimStart('?') + "&" + body).Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					fields[Decode(pair.Substring(0, eq))] = Decode(pair.Substring(eq + 1));
			}
			return fields;
		}

		private static string Decode(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		private static XmlDocument NewAnswer()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
			XmlElement root = doc.CreateElement("PortalAntwort");
			doc.AppendChild(root);
			AddText(root, "Fehlercode", "0");
			AddText(root, "Fehlermeldung", "");
			root.AppendChild(doc.CreateElement("Daten"));
			return doc;
		}

		private static void SetError(XmlDocument answer, int code, string message)
		{
			answer.DocumentElement.SelectSingleNode("Fehlercode").InnerText = code.ToString();
			answer.DocumentElement.SelectSingleNode("Fehlermeldung").InnerText = message;
		}

		private static void AddText(XmlElement parent, string name, string text)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(name);
			element.InnerText = text;
			parent.AppendChild(element);
		}
	}
}
