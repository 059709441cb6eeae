/*
 * Declares enumerations for configuration domains, behaviour when no licence is present, and XML
 * dump versus patch output.
 */
namespace BelvaRia
{
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using C1.Win.C1TrueDBGrid;
	using C1.Win.C1List;

	public enum JcDomain:int		
	{
		Unspecified=0,
		Client=1,
		Server=2,
		User=3,
		LocalMachine=4,
		CurrentUser=5
	}

	public enum JcNoLicenseBehaviour
	{
		Run=1,
		Quit=2,
		MessageAndRun=3,
		MessageAndQuit=4
	}

	public enum JcXmlDumpType
	{
		Dump=1,
		Patch=2
	}
}
