/*
 * Sends a POST request to the portal and evaluates its XML reply. A subclass sets the URL and
 * query with SetRequest. Send then posts PostData as form-encoded UTF-8 and checks the reply in
 * order: any reply at all, valid XML, a PortalAntwort root, a numeric Fehlercode of 0, and a Daten
 * element. The results sit in fields that Send resets on each call, and they are read through the
 * properties afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using BelvaRia;

namespace QuavoVo
{
	/// <summary>
	/// Basis der Requests an das Web-Portal des Verbands.
	/// Send() schickt PostData() per HTTP POST an die URL und wertet die Antwort
	/// &lt;PortalAntwort&gt;&lt;Fehlercode/&gt;&lt;Fehlermeldung/&gt;&lt;Daten/&gt;&lt;/PortalAntwort&gt; aus.
	/// </summary>
	public class D2rRequestBase
	{
		private string url = "";
		private string query = "";
		private string responseXml = "";
		/// <summary>
		/// After Send returns false, this holds the reason: one of the local codes, or the portal's
		/// own non-zero code.
		/// </summary>
		private D2rErrorCode responseErrorCode = D2rErrorCode.NoError;
		private string responseErrorMsg = "";

		public D2rRequestBase()
		{
		}

		/// <summary>
		/// URL des Portals und Query (z.B. "aktion=liste") setzen.
		/// </summary>
		protected void SetRequest(string url, string query)
		{
			this.url = url;
			this.query = query;
		}

		/// <summary>
		/// Inhalt des POST: Query, Benutzer und Kennwort des angemeldeten Benutzers.
		/// </summary>
		protected virtual string PostData()
		{
			JcUser user = JcContext.CurrentUser;
			// The query is used unescaped, and only the user name and password are escaped. For
			// example, "aktion=liste" with user "a b" gives
			// "aktion=liste&benutzer=a%20b&passwort=...".
			return query
				+ "&benutzer=" + Uri.EscapeDataString(user.Username)
				+ "&passwort=" + Uri.EscapeDataString(user.Password);
		}

		/// <summary>
		/// Das &lt;Daten&gt;-Element der Antwort (nur nach erfolgreichem Send()).
		/// </summary>
		public string ResponseXml
		{
			get {return responseXml;}
		}

		public D2rErrorCode ResponseErrorCode
		{
			get {return responseErrorCode;}
		}

		public string ResponseErrorMsg
		{
			get {return responseErrorMsg;}
		}

		/// <summary>
		/// Sendet den Request. true nur bei Fehlercode 0 des Portals.
		/// </summary>
		public bool Send()
		{
			// Clearing these first means that a failed call never leaves data from an earlier
			// successful one.
			responseXml = "";
			responseErrorCode = D2rErrorCode.NoError;
			responseErrorMsg = "";

			string answer;

			try
			{
				// ContentLength takes the byte count, not the character count: "ä" is one
				// character but two UTF-8 bytes.
				byte[] data = Encoding.UTF8.GetBytes(PostData());

				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = data.Length;

				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}

				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					answer = reader.ReadToEnd();
				}
			}
			catch (Exception x)
			{
				// Connection, write and read failures all end up here, including HTTP error
				// statuses, which GetResponse raises as a WebException.
				return SetError(D2rErrorCode.SendError, x.Message);
			}

			if (answer == null || answer.Trim().Length == 0)
				return SetError(D2rErrorCode.NoResonse, "Das Portal hat keine Antwort geliefert.");

			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities named in the reply are not fetched.
			doc.XmlResolver = null;

			try
			{
				doc.LoadXml(answer);
			}
			catch (XmlException x)
			{
				// A reply that is not XML is reported with the same code as a wrong root element.
				return SetError(D2rErrorCode.WrongRootElement, "Die Antwort des Portals ist kein XML: " + x.Message);
			}

			XmlElement root = doc.DocumentElement;
			if (root.Name != "PortalAntwort")
				return SetError(D2rErrorCode.WrongRootElement, "Unerwartetes Wurzelelement <" + root.Name + "> in der Antwort des Portals.");

			XmlNode codeNode = root.SelectSingleNode("Fehlercode");
			int code;
			// Fehlercode must be a direct child of the root. Its text is trimmed before parsing,
			// so " 0 " counts as 0, while "x" or a missing element gives NoErrorCode.
			if (codeNode == null || !Int32.TryParse(codeNode.InnerText.Trim(), out code))
				return SetError(D2rErrorCode.NoErrorCode, "Die Antwort des Portals enthält keinen Fehlercode.");

			if (code != 0)
			{
				XmlNode msgNode = root.SelectSingleNode("Fehlermeldung");
				// Any non-zero number is cast to D2rErrorCode as it is, even one without a named
				// member. A missing Fehlermeldung gives an empty message.
				return SetError((D2rErrorCode)code, msgNode != null ? msgNode.InnerText : "");
			}

			XmlNode dataNode = root.SelectSingleNode("Daten");
			if (dataNode == null)
				return SetError(D2rErrorCode.NoResonse, "Die Antwort des Portals enthält keine Daten.");

			// OuterXml keeps the Daten tags around the content.
			responseXml = dataNode.OuterXml;
			return true;
		}

		/// <summary>
		/// It always returns false, so callers can return its result directly from Send.
		/// </summary>
		private bool SetError(D2rErrorCode code, string msg)
		{
			responseErrorCode = code;
			responseErrorMsg = msg;
			return false;
		}
	}
}
