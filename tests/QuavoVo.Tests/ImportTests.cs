/*
 * Drives the import through the options panel of the running program and checks the Race database
 * afterwards with SQL counts. LocalImportPanel gives each test a new database, points the panel at
 * a local XML copy and resets options that persist from the previous import. CopyOfData copies a
 * sample file into a temp folder, so RenamePilot can edit it without touching the source. ClickOk
 * runs the import on the current panel settings. TestApp.Dialogs wraps it where the message texts
 * matter. Because the panel is shared, tests set changed options back afterwards.
 */
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BelvaRia;
using Xunit;

namespace QuavoVo.Tests
{
	public class ImportTests
	{
		private static D2rDataPanelImportOptions LocalImportPanel(string db, string xml)
		{
			// NewDbPath deletes any file left under this name, so each test starts from a new
			// database.
			D2rDataPanelImportOptions panel = TestApp.ChooseRaceDb(TestApp.NewDbPath(db));
			// Selects the local XML tab; PortalTests selects the remote tab on the same shared
			// panel, so the tab cannot be left to the previous test.
			TestApp.Field<TabControl>(panel, "tabControl1").SelectedTab = TestApp.Field<TabPage>(panel, "tabPageLocal");
			TestApp.Field<JcDataPanelFileSelection>(panel, "jcDataPanelFileSelectionLocalXml").FileName = xml;
			// The options come back from the last import's settings.
			panel.InsertOnly = false;
			panel.ImportPilotsAttributes = false;
			return panel;
		}

		private static string CopyOfData(string id, string name)
		{
			// Each test uses its own file name in the shared temp folder, so RenamePilot's edits
			// stay within that test; true lets the copy overwrite a file left by an earlier run.
			string path = Path.Combine(Path.GetTempPath(), "quavovo-tests", name + ".xml");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.Copy(Path.Combine(TestApp.Dir, "data", id + ".xml"), path, true);
			return path;
		}

		private static void RenamePilot(string xml, string pilot, string lastName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(xml);
			// The pilot is found by pilIDGlobal under any child of Pilots; if none matches,
			// SelectSingleNode returns null and reading InnerText throws.
			doc.SelectSingleNode("//Pilots/*[pilIDGlobal='" + pilot + "']/pilLastName").InnerText = lastName;
			doc.Save(xml);
		}

		private static string LastName(string pilot)
		{
			return (string)JcContext.Connection.ExecuteScalar("SELECT pilLastName FROM tblPilot WHERE pilIDGlobal='" + pilot + "'");
		}

		private static void ClickOk()
		{
			TestApp.Window.buttonOK.PerformClick();
		}

		[Fact]
		public void LocalXmlImportInsertsThenUpdatesById()
		{
			string xml = CopyOfData("4711", "einfuegen");
			LocalImportPanel("einfuegen", xml);
			// The first message asks whether to import the competition named in the file and the
			// last one reports completion; messages between them are not checked.
			ArrayList messages = TestApp.Dialogs(ClickOk);
			Assert.Contains("Wettkampf Rhön-Pokal 2025 importieren?", (string)messages[0]);
			Assert.StartsWith("Import abgeschlossen", (string)messages[messages.Count - 1]);
			// These counts come from the 4711 sample; the second import must keep the pilot count
			// at 4, so pilots are matched by pilIDGlobal instead of inserted again.
			Assert.Equal(1, TestApp.Count("SELECT COUNT(*) FROM tblCompetition"));
			Assert.Equal(2, TestApp.Count("SELECT COUNT(*) FROM tblManufacturer"));
			Assert.Equal(3, TestApp.Count("SELECT COUNT(*) FROM tblGlider"));
			Assert.Equal(4, TestApp.Count("SELECT COUNT(*) FROM tblPilot"));

			RenamePilot(xml, "100231", "Neuname");
			// Without Dialogs the import runs in batch mode, where message boxes are answered with
			// OK.
			ClickOk();
			Assert.Equal(4, TestApp.Count("SELECT COUNT(*) FROM tblPilot"));
			Assert.Equal("Neuname", LastName("100231"));
		}

		[Fact]
		public void InsertOnlyKeepsExistingRecords()
		{
			string xml = CopyOfData("4711", "nurneu");
			D2rDataPanelImportOptions panel = LocalImportPanel("nurneu", xml);
			ClickOk();
			string before = LastName("100231");
			RenamePilot(xml, "100231", "Neuname");
			// With InsertOnly the renamed pilot already exists and keeps its old last name; the
			// option is reset at once because the panel is shared.
			panel.InsertOnly = true;
			ClickOk();
			panel.InsertOnly = false;
			Assert.Equal(before, LastName("100231"));
			Assert.Equal(4, TestApp.Count("SELECT COUNT(*) FROM tblPilot"));
		}

		[Fact]
		public void ClearTablesBeforeImport()
		{
			D2rDataPanelImportOptions panel = LocalImportPanel("leeren", CopyOfData("4711", "leeren"));
			ClickOk();
			// A second sample, 4712, goes into the same database with clearing on, so only its
			// competition remains and pilot 100231 of the first file is gone.
			TestApp.Field<JcDataPanelFileSelection>(panel, "jcDataPanelFileSelectionLocalXml").FileName = CopyOfData("4712", "leeren2");
			CheckBox clearDb = TestApp.Field<CheckBox>(panel, "checkBoxClearDb");
			clearDb.Checked = true;
			ClickOk();
			// Unchecked again so later imports on the shared panel do not clear the database.
			clearDb.Checked = false;
			Assert.Equal(1, TestApp.Count("SELECT COUNT(*) FROM tblCompetition"));
			Assert.Equal(0, TestApp.Count("SELECT COUNT(*) FROM tblPilot WHERE pilIDGlobal='100231'"));
		}

		[Fact]
		public void AttributesAreSetOnListedPilotsAndMissingSectionAsks()
		{
			D2rDataPanelImportOptions panel = LocalImportPanel("attribute", CopyOfData("4711", "attribute"));
			D2rDataPanelAttributeSelection liga = TestApp.Field<D2rDataPanelAttributeSelection>(panel, "d2rDataPanelAttributeSelectionLiga");
			// With this league selection, pilot 100232 ends with avaPk1 = 2 and pilot 100233 does
			// not.
			liga.SetValues(1, 2);
			panel.ImportPilotsAttributes = true;
			ClickOk();
			// Count converts the single value returned, so this reads avaPk1 itself, not a number
			// of rows.
			Assert.Equal(2, TestApp.Count("SELECT avaPk1 FROM tblPilot WHERE pilIDGlobal='100232'"));
			Assert.Equal(0, TestApp.Count("SELECT COUNT(*) FROM tblPilot WHERE pilIDGlobal='100233' AND avaPk1 = 2"));

			TestApp.Field<JcDataPanelFileSelection>(panel, "jcDataPanelFileSelectionLocalXml").FileName = CopyOfData("4712", "attribute2");
			ArrayList messages = TestApp.Dialogs(ClickOk);
			// The selection is cleared so that later tests do not carry it; the message shows that
			// the 4712 file has no league pilots section and that the import asks whether to go
			// on.
			liga.SetValues(0, 0);
			Assert.True(messages.Contains("Der Abschnitt Ligapiloten fehlt.\nTrotzdem fortsetzen?"));
		}

		[Fact]
		public void NoFileChosenIsRefused()
		{
			// No file is chosen: the only message asks for a downloaded XML file, and nothing is
			// imported.
			LocalImportPanel("ohnedatei", "");
			ArrayList messages = TestApp.Dialogs(ClickOk);
			Assert.Equal(new object[] { "Bitte eine von verband.example heruntergeladene XML-Datei auswählen." }, messages.ToArray());
			Assert.Equal(0, TestApp.Count("SELECT COUNT(*) FROM tblCompetition"));
		}

		[Fact]
		public void UnsupportedRaceVersionIsRefused()
		{
			TestApp.ChooseRaceDb(TestApp.NewDbPath("version"));
			Assert.Throws<JcException>(delegate
			{
				// The exception comes from the constructor itself for race version 500, before any
				// import runs on the empty document.
				new D2rImportProcess(500, (JcOleDbConnection)JcContext.Connection, new XmlDocument(), false, false, false, false, false, false, false, new JcNameObjectCollection());
			});
		}

		[Fact]
		public void OptionsAreSavedWhereTheNextStartReadsThem()
		{
			D2rDataPanelImportOptions panel = TestApp.ChooseRaceDb(TestApp.NewDbPath("optionen"));
			panel.InsertOnly = true;
			panel.ImportPilotsGlider = true;
			panel.SaveDataToSettings();
			panel.InsertOnly = false;
			panel.ImportPilotsGlider = false;
			// Saving True and then False leaves False, so each save overwrites the stored value.
			panel.SaveDataToSettings();
			Assert.Equal("False", JcContext.RegistryConfig(JcDomain.LocalMachine, "InsertOnly", null));
			panel.InsertOnly = true;
			// This save changes only InsertOnly; ImportPilotsGlider keeps the False written by the
			// save before.
			panel.SaveDataToSettings();
			panel.InsertOnly = false;
			Assert.Equal("True", JcContext.RegistryConfig(JcDomain.LocalMachine, "InsertOnly", null));
			Assert.Equal("False", JcContext.RegistryConfig(JcDomain.LocalMachine, "ImportPilotsGlider", null));
			// LoadOptionsFromSettings brings InsertOnly back from the registry, although the
			// property was set to false just before.
			panel.LoadOptionsFromSettings();
			Assert.True(panel.InsertOnly);
			panel.InsertOnly = false;
			// Leaves False stored, so a later load of the settings does not start in insert-only
			// mode.
			panel.SaveDataToSettings();
		}

		[Fact]
		public void InterlocksOfTheOptions()
		{
			D2rDataPanelImportOptions panel = TestApp.ChooseRaceDb(TestApp.NewDbPath("regeln"));
			CheckBox clearRegions = TestApp.Field<CheckBox>(panel, "checkBoxClearRegions");
			CheckBox clearDb = TestApp.Field<CheckBox>(panel, "checkBoxClearDb");
			clearRegions.Checked = false;
			// The box starts unchecked, so this click checks it, and checking clear regions also
			// checks clear database.
			TestApp.Click(clearRegions);
			Assert.True(panel.ClearDb);
			// Clicking clear database unchecks it, and clear regions goes off with it.
			TestApp.Click(clearDb);
			Assert.False(panel.ClearRegions);

			CheckBox attributes = TestApp.Field<CheckBox>(panel, "checkBoxImportPilotsAttributes");
			foreach (string name in new string[] { "d2rDataPanelAttributeSelectionLiga", "d2rDataPanelAttributeSelectionGuesi", "d2rDataPanelAttributeSelectionOffen" })
			{
				TestApp.Field<D2rDataPanelAttributeSelection>(panel, name).SetValues(0, 0);
			}
			// With all three attribute selections cleared, checking import attributes does not
			// hold and the option stays false.
			attributes.Checked = false;
			TestApp.Click(attributes);
			Assert.False(panel.ImportPilotsAttributes);
		}
	}
}
