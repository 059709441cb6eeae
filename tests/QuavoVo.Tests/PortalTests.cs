/*
 * Tests the portal download path against a local server on port 8642 that serves the sample data
 * folder, and the competition list on the remote tab that is loaded from it. The server and the
 * panel carry over between tests, so PanelWithList starts the server and presses refresh only on
 * its first call. Other tests pick a competition by id and press OK, then check the database or
 * the message boxes. The last test uses a raw HttpListener, and a port where no listener is
 * started, to reach the error codes of a request.
 */
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BelvaRia;
using QuavoVoPortal;
using Xunit;

namespace QuavoVo.Tests
{
	public class PortalTests
	{
		/// <summary>
		/// Started on first use and kept for the rest of the run.
		/// </summary>
		private static PortalServer portal;

		/// <summary>
		/// The portal stand-in on the port of the client setting RequestUrl, and the competition
		/// list loaded by the refresh button (once: the list can be bound only once).
		/// </summary>
		private static D2rDataPanelImportOptions PanelWithList()
		{
			D2rDataPanelImportOptions panel = TestApp.Panel;
			TestApp.Field<TabControl>(panel, "tabControl1").SelectedTab = TestApp.Field<TabPage>(panel, "tabPageRemote");
			// Lets the tab change be processed before the list is refreshed.
			Application.DoEvents();
			if (portal == null)
			{
				portal = new PortalServer(8642, Path.Combine(TestApp.Dir, "data"));
				portal.Start();
				TestApp.Field<Button>(panel, "buttonUpdateWettkaempfe").PerformClick();
			}
			return panel;
		}

		/// <summary>
		/// A request to another address, as the portal requests are made.
		/// </summary>
		private class Request : D2rRequestBase
		{
			public Request(string url)
			{
				// SetRequest takes the target URL and the parameter string, so this request goes
				// to whatever server the test names.
				SetRequest(url, "aktion=liste");
			}
		}

		[Fact]
		public void RefreshLoadsCompetitionsAndSelectsTheRememberedOne()
		{
			D2rDataPanelImportOptions panel = PanelWithList();
			// Two entries, one for each competition the server offers.
			Assert.Equal(2, TestApp.Field<ComboBox>(panel, "jcComboBoxWettkaempfe").Items.Count);
			// The competition of the last import, as SaveDataToSettings stores it, selected as
			// after the load.
			JcContext.SaveConfig(JcDomain.Client, "IDVeranstaltung", "4712");
			// LoadIdFromSettings selects 4712 from the stored setting, and IdVeranstaltung reads
			// the selection back as a number.
			panel.LoadIdFromSettings();
			Assert.Equal(4712, panel.IdVeranstaltung);
		}

		[Fact]
		public void DownloadedCompetitionIsImported()
		{
			D2rDataPanelImportOptions panel = PanelWithList();
			// The database is chosen after the list exists; the list stays bound from the first
			// PanelWithList call.
			TestApp.ChooseRaceDb(TestApp.NewDbPath("download"));
			panel.InsertOnly = false;
			// SelectedValue is the id as a string; the imported competition's comPk equals it.
			TestApp.Field<ComboBox>(panel, "jcComboBoxWettkaempfe").SelectedValue = "4711";
			TestApp.Window.buttonOK.PerformClick();
			Assert.Equal(4711, TestApp.Count("SELECT comPk FROM tblCompetition"));
			Assert.Equal(4, TestApp.Count("SELECT COUNT(*) FROM tblPilot"));
		}

		[Fact]
		public void NoCompetitionChosenIsRefused()
		{
			D2rDataPanelImportOptions panel = PanelWithList();
			TestApp.ChooseRaceDb(TestApp.NewDbPath("ohnewettkampf"));
			// DBNull leaves no competition selected, and OK refuses with a single message.
			TestApp.Field<ComboBox>(panel, "jcComboBoxWettkaempfe").SelectedValue = System.DBNull.Value;
			ArrayList messages = TestApp.Dialogs(delegate { TestApp.Window.buttonOK.PerformClick(); });
			Assert.Equal(new object[] { "Kein Wettkampf gewählt." }, messages.ToArray());
		}

		[Fact]
		public void RefusedLoginShowsTheErrorCode()
		{
			D2rDataPanelImportOptions panel = PanelWithList();
			TestApp.ChooseRaceDb(TestApp.NewDbPath("login"));
			TestApp.Field<ComboBox>(panel, "jcComboBoxWettkaempfe").SelectedValue = "4711";
			// A wrong password makes the portal refuse the login; the finally puts back the
			// password set at start, because CurrentUser is shared with later tests.
			JcContext.CurrentUser.Password = "falsch";
			ArrayList messages;
			try
			{
				messages = TestApp.Dialogs(delegate { TestApp.Window.buttonOK.PerformClick(); });
			}
			finally
			{
				JcContext.CurrentUser.Password = "geheim";
			}
			// Exactly one message, and it carries the portal's error code.
			Assert.Contains("(Fehlercode: UserAuthError)", (string)Assert.Single(messages));
			Assert.Equal(0, TestApp.Count("SELECT COUNT(*) FROM tblCompetition"));
		}

		[Fact]
		public void AnswerWithWrongRootOrNoAnswerFails()
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:8643/");
			listener.Start();
			// The thread answers the first request with an HTML page and ends; GetContext blocks
			// until Send connects.
			Thread thread = new Thread(delegate()
			{
				HttpListenerContext context = listener.GetContext();
				byte[] answer = Encoding.UTF8.GetBytes("<html><body>Wartung</body></html>");
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			});
			thread.Start();
			Request request = new Request("http://127.0.0.1:8643/portal");
			// The reply is not the expected root element, so Send returns false; Join waits for
			// the thread before the listener closes.
			Assert.False(request.Send());
			thread.Join();
			listener.Close();
			Assert.Equal(D2rErrorCode.WrongRootElement, request.ResponseErrorCode);

			// No listener is started on 8644, so sending fails and the code is SendError.
			request = new Request("http://127.0.0.1:8644/portal");
			Assert.False(request.Send());
			Assert.Equal(D2rErrorCode.SendError, request.ResponseErrorCode);
		}
	}
}
