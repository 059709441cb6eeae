/*
 * Reads the name and version numbers of an assembly once, at construction, and keeps them as
 * strings next to settable product name, project id and database build numbers. The parameterless
 * constructor uses the process's entry assembly, so it reports the running application's version
 * rather than this library's. ProduktTitel joins the product caption with the short version for
 * display.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace BelvaRia
{
	/// <summary>
	/// Projektsversionsinformationen
	/// </summary>
	public class JcVersionInfo

	{
		private int projectId = 0;
		private string produktName = "Produktname nicht definiert";

		protected string assemblyFullVersion;
		protected string assemblyShortVersion;
		protected string assemblyMajor;
		protected string assemblyMinor;
		protected string assemblyBuild;
		protected string assemblyName;

		private int dbBuild = 0;
		private int dataDbBuild = 0;

		public JcVersionInfo()
		{
			Assembly ass = System.Reflection.Assembly.GetEntryAssembly();
			System.Reflection.AssemblyName assName = ass.GetName();
			InitProperties(assName);
		}

		public JcVersionInfo(Assembly assembly)
		{
			AssemblyName assName = assembly.GetName();
			InitProperties(assName);
		}

		public string ProduktName
		{
			get {return produktName;}
			set {produktName = value;}
		}

		public virtual string ProduktTitel
		{
			get
			{
				// An empty ApplicationCaption falls back to ProduktName, e.g. caption "" and
				// version 2.1.5 give "Produktname nicht definiert 2.1.5".
				string produkt = (JcContext.ApplicationCaption=="" ? ProduktName : JcContext.ApplicationCaption);
				return produkt + " " + AssemblyShortVersion;
			}
		}
		public int ProjectId
		{
			get {return projectId;}
			set {projectId = value;}
		}
		public string ProjectKey
		{
			// Decimal text of ProjectId, so the default id 0 yields "0".
			get {return projectId.ToString();}
		}

		public string AssemblyFullVersion
		{
			get { return assemblyFullVersion; }
		}

		public string AssemblyShortVersion
		{
			get { return assemblyShortVersion; }
		}

		public string AssemblyMajor
		{
			get { return assemblyMajor; }
		}

		public string AssemblyMinor
		{
			get { return assemblyMinor; }
		}

		public string AssemblyBuild
		{
			get { return assemblyBuild; }
		}

		public string AssemblyName
		{
			get { return assemblyName; }
		}

		public virtual string Copyright
		{
			get {return "Beispielsoftware Musterstadt";}
		}

		public int DbBuild
		{
			get {return dbBuild;}
			set {dbBuild = value;}
		}

		public int DataDbBuild
		{
			get {return dataDbBuild;}
			set {dataDbBuild = value;}
		}

		protected virtual void InitProperties(AssemblyName assName)
		{
			assemblyShortVersion = assName.Version.Major.ToString() + "." + assName.Version.Minor + "." + assName.Version.Build.ToString();
			assemblyFullVersion = assName.Version.Major.ToString() + "." + assName.Version.Minor + "." + assName.Version.Build.ToString() +"."+ assName.Version.Revision.ToString();
			assemblyName = assName.Name;
			assemblyMajor = assName.Version.Major.ToString();
			assemblyMinor = assName.Version.Minor.ToString();
			assemblyBuild = assName.Version.Build.ToString();
		}
	}	
}
