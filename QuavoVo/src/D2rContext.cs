using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BelvaRia;

namespace QuavoVo
{
	/// <summary>
	/// Start des Programms: Kontext, Lizenzprüfung und Hauptfenster.
	/// </summary>
	public class D2rContext : JcContext
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.ThreadException += new ThreadExceptionEventHandler(new JcExceptionHandler(true, true).OnException);
			D2rContext context = Init(args, new JcVersionInfo());
			if (License.CheckLicense())
			{
				context.MainForm = OpenAppWindow();
				Application.Run(context);
			}
		}

		/// <summary>
		/// Startparameter, Lizenz (Datei neben der .exe, nach dem Produkt benannt), Projekt,
		/// Einstellungen ohne System-Datenbank und die Quelle der SQL-Texte.
		/// </summary>
		public static D2rContext Init(string[] args, JcVersionInfo versionInfo)
		{
			ParseStartParameters(args);
			versionInfo.ProduktName = "QuavoVo";
			License = new JcLicense(versionInfo, Path.Combine(ApplicationExePath, versionInfo.ProduktName + ".lic"));
			ProjectKey = versionInfo.ProjectKey;
			ApplicationCaption = versionInfo.ProduktName;
			UseSystemDb = false;
			XmlSqlSource = JcXmlSqlSourceEnum.File;
			return new D2rContext();
		}

		/// <summary>
		/// Was hinter der Lizenzprüfung liegt: das Hauptfenster wird Anwendungsfenster.
		/// </summary>
		public static D2rAppWindow OpenAppWindow()
		{
			D2rAppWindow window = new D2rAppWindow();
			ApplicationForm = window;
			return window;
		}
	}
}
