/*
 * Holds the settings for a system database and a data database side by side: six flags that
 * describe how the two connections relate, plus a reference connection. Each property reads and
 * writes its field directly with no checks, so any combination of flags can be stored, including a
 * "same" and a "different" flag set at once.
 */
namespace BelvaRia
{
	/// <summary>
	/// Konfigurationspanel für System- und Datendatenbank mit den Angaben, wie die beiden
	/// Verbindungen zueinander stehen.
	/// </summary>
	public class JcDataPanelMultiDbConfiguration : JcDataPanelDbConfigurationBase
	{
		private bool sysDataDifferentConnection;
		private bool sysDataDifferentDatabase;
		private bool sysDataSameConnection;
		private bool sysDataSameDatabase;
		private bool sysDataSameHost;
		private bool sysDataSameUser;
		/// <summary>
		/// Stored as given; the class itself neither opens nor disposes it.
		/// </summary>
		private JcDbConnection referenceConnection;

		public bool SysDataDifferentConnection
		{
			get {return sysDataDifferentConnection;}
			set {sysDataDifferentConnection = value;}
		}

		public bool SysDataDifferentDatabase
		{
			get {return sysDataDifferentDatabase;}
			set {sysDataDifferentDatabase = value;}
		}

		public bool SysDataSameConnection
		{
			get {return sysDataSameConnection;}
			set {sysDataSameConnection = value;}
		}

		public bool SysDataSameDatabase
		{
			get {return sysDataSameDatabase;}
			set {sysDataSameDatabase = value;}
		}

		public bool SysDataSameHost
		{
			get {return sysDataSameHost;}
			set {sysDataSameHost = value;}
		}

		public bool SysDataSameUser
		{
			get {return sysDataSameUser;}
			set {sysDataSameUser = value;}
		}

		public JcDbConnection ReferenceConnection
		{
			get {return referenceConnection;}
			set {referenceConnection = value;}
		}
	}
}
