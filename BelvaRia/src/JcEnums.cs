/*
 * Declares enumerations shared across the library: query criterion data types, tri-state and node
 * status flags, filter control kinds, database and provider types, config status, error levels,
 * and directory and wizard page choices.
 */
namespace BelvaRia
{
	using System;
	
	public enum JcWhereCriterionDataType:int
	{
		TypeUnknown=1,
		TypeVarchar=2,
		TypeInteger=3,
		TypeFloat=4,
		TypeDate=5,		
		TypeDateTime=6
	}

	public enum	JcWhereNodeLogicType
	{
		AND=1,
		OR=2
	}

	public enum JcTriStateBool:int
	{
		/// <summary>
		/// No, Yes and Unknown map to -1, 1 and 0, so a field left at its default value reads
		/// Unknown.
		/// </summary>
		No=-1,
		Yes=1,
		Unknown=0
	}

	public enum NodesStatus
	{
		unknown=-1,
		noNodes=0,
		hasNodes=1
	}

	public enum JcSubnodesStatus
	{
		Unknown=-1,
		NoNodes=0,
		HasNodes=1,
		NoData=2,
		Complete=3
	}

	public enum JcFilterControlType:int
	{
		Single=1,
		Array=2
	}

	public enum JcFilterControlSingleObject:int
	{
		Text=1,
		FromTo=2
	}

	/// <summary>
	/// DBMS enumeration
	/// </summary>
	public enum JcDbType:int
	{
		/// <summary>
		/// Because OleDb holds 0, an unset JcDbType field reads OleDb, not Unknown.
		/// </summary>
		Unknown=-1,
		OleDb=0,
		MsSql=1,
		Oracle=2,
		MySql=3
	}

	public enum JcSqlErrorNumber
	{
		InvalidLogin=18456,
		ServerNotFound=   17,
		DatabaseNotFound=4060
	}
	public enum JcOleDbProviderEnum
	{
		MsJet4=1,
		MySql=2
	}

	public enum JcConfigStatus:int
	{
		Unknown=0,
		OK=1,
		NotConfigured=2,
		NoConnection=3,
		NoStructure=4,
		OlderStructure=5,
		NewerStructure=6,
		WrongStructure=7,
		ConnectionRuleViolation=8		
	}

	public enum JcXmlSqlSourceEnum
	{
		Unknown=0,
		File=1,
		Resource=2,
		Auto=3,
		IIS=4
	}

	public enum JcErrorLevel
	{
		Quiet=0,
		Information=1,
		Warning=2,
		Error=3,
		FatalNoReport=4
	}

	public enum JcDirectoryEnum:int
	{
		AppDir=0,							// .exe-Dir
		/// <summary>
		/// ApplicationExePath shares value 0 with AppDir, so the two names compare equal.
		/// </summary>
		ApplicationExePath=AppDir,
		UserAppDataBase=1,					// Dokumente und Einstellungen
		UserAppData=2,						// Dokumente und Einstellungen\application data
		CommonAppDataBase=3,				// All users\Anwendungsdaten\
		CommonAppData=4						// All users\Anwendungsdaten
	}

	
	public enum JcWizardDefaultPageEnum:int
	{
		DbEngine=1,
		DbLogin=2,
		Schema=3,
		NewDbTableStructure=4,
		LatestDbTableStructure=5		
	}
}
