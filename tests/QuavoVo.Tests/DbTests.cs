/*
 * Drives the choice of a race database through TestApp.ChooseRaceDb and checks what that choice
 * leaves behind: the file and the version the import-options panel reports, the shared
 * JcContext.Connection, the attribute selectors filled from the database, and the batch and error
 * handling of JcDbConnection.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using BelvaRia;
using QuavoVo.schema;
using Xunit;

namespace QuavoVo.Tests
{
	public class DbTests
	{
		[Fact]
		public void NewRaceDbIsCreatedFromTemplateAndChecked()
		{
			string path = TestApp.NewDbPath("neu");
			D2rDataPanelImportOptions panel = TestApp.ChooseRaceDb(path);
			Assert.True(File.Exists(path));
			Assert.Equal(620, panel.RaceVersion);
			Assert.Equal("Race 6.2", panel.RaceVersionString);
			Assert.NotNull(JcContext.Connection);
		}

		[Fact]
		public void TemplateAndNonRaceFileAreRefused()
		{
			D2rDataPanelImportOptions panel = TestApp.ChooseRaceDb(Path.Combine(TestApp.Dir, "RaceVorlage.mdb"));
			Assert.Equal(0, panel.RaceVersion);
			Assert.Null(JcContext.Connection);

			string other = TestApp.NewDbPath("keine-race-db");
			File.WriteAllText(other, "keine Datenbank");
			panel = TestApp.ChooseRaceDb(other);
			Assert.Equal(0, panel.RaceVersion);
		}

		[Fact]
		public void AttributeSelectorsAreFilledAndValuesFilteredByAttribute()
		{
			D2rDataPanelImportOptions panel = TestApp.ChooseRaceDb(TestApp.NewDbPath("attribute"));
			D2rDataPanelAttributeSelection liga = TestApp.Field<D2rDataPanelAttributeSelection>(panel, "d2rDataPanelAttributeSelectionLiga");
			DataSettblAttribute attributes = TestApp.Field<DataSettblAttribute>(liga, "dataSettblAttribute1");
			Assert.Equal(3, attributes.Tables[0].Rows.Count);

			liga.SetValues(1, 1);
			DataView values = TestApp.Field<DataSettblAttributeValue>(liga, "dataSettblAttributeValue1").Tables[0].DefaultView;
			Assert.Equal(3, values.Count);
			Assert.Equal(1, liga.AttributeValuePk);
			liga.SetValues(2, 4);
			// values is the same DefaultView fetched before, so its count falling from 3 to 2
			// shows that SetValues refilters that view for attribute 2.
			Assert.Equal(2, values.Count);
		}

		[Fact]
		public void BatchKeepsNamesEndingInGoAndFailedStatementsCloseTheConnection()
		{
			TestApp.ChooseRaceDb(TestApp.NewDbPath("batch"));
			JcDbConnection con = JcContext.Connection;
			// Cargo ends in the letters go, so a batch split at every trailing GO would cut the
			// CREATE TABLE apart; a count of 0 shows that the CREATE, the INSERT and the DELETE
			// all ran in order.
			con.ExecuteNonQueryBatch("CREATE TABLE Cargo (Id INT)\nGO\nINSERT INTO Cargo (Id) VALUES (1)\nGO\nDELETE FROM Cargo");
			Assert.Equal(0L, System.Convert.ToInt64(con.ExecuteScalar("SELECT COUNT(*) FROM Cargo")));

			Assert.Throws<JcException>(delegate { con.ExecuteNonQuery("DELETE FROM KeineTabelle"); });
			Assert.Equal(ConnectionState.Closed, con.Connection.State);
		}
	}
}
