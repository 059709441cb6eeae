/*
 * Checks the program's start: without a licence file the executable, run under Mono in batch mode,
 * must exit within a minute, and once started through TestApp the main window shows its title,
 * user, toolbar, status bar and tabs. Further tests check that two buttons fit inside their tab
 * pages, that the toolbar's first item opens the about dialog, and that D2rUser.Valid asks for the
 * missing password through a modal login form, which a timer fills in.
 */
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BelvaRia;
using C1.Win.C1Command;
using Xunit;

namespace QuavoVo.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartEndsWithoutLicenceFile()
		{
			// Precondition: the test folder holds no licence file.
			Assert.False(File.Exists(Path.Combine(TestApp.Dir, "QuavoVo.lic")));
			ProcessStartInfo info = new ProcessStartInfo("mono", "QuavoVo.exe batchmode");
			info.WorkingDirectory = TestApp.Dir;
			info.UseShellExecute = false;
			Process process = Process.Start(info);
			// Waits up to 60000 ms; a process still running is killed so it does not outlive the
			// test, and the assert then fails.
			bool ended = process.WaitForExit(60000);
			if (!ended) process.Kill();
			Assert.True(ended, "Ohne Lizenz muss das Programm enden.");
		}

		[Fact]
		public void MainWindowOpensWithToolbarStatusBarAndImportPanel()
		{
			D2rAppWindow window = TestApp.Window;
			Assert.Equal("QuavoVo", window.Text);
			Assert.Equal("admin", JcContext.CurrentUser.Username);

			C1ToolBar toolBar = window.c1ToolBar1;
			Assert.True(toolBar.Visible);
			Assert.Equal("?", toolBar.Items[0].Text);

			StatusBar statusBar = TestApp.Find<StatusBar>(window);
			Assert.Equal(3, statusBar.Panels.Count);

			TabControl tabs = TestApp.Find<TabControl>(window);
			Assert.Equal(2, tabs.TabPages.Count);
		}

		/// <summary>
		/// Under Mono the forms keep their design only with the program's fonts.conf (the font
		/// "Microsoft Sans Serif" as Liberation Sans): else the buttons lie past their tab pages.
		/// </summary>
		[Fact]
		public void ButtonsLieInsideTheirTabPages()
		{
			D2rDataPanelImportOptions panel = TestApp.Panel;
			JcDataPanelFileSelection localXml = TestApp.Field<JcDataPanelFileSelection>(panel, "jcDataPanelFileSelectionLocalXml");
			Control[] buttons = { TestApp.Field<Button>(panel, "buttonUpdateWettkaempfe"), TestApp.Field<Button>(localXml, "buttonSelectFile") };
			foreach (Control button in buttons)
			{
				Rectangle bounds = button.Bounds;
				Control page = button.Parent;
				// Adds the location of each container between the button and its TabPage, turning
				// the bounds into page coordinates.
				for (; !(page is TabPage); page = page.Parent) bounds.Offset(page.Location);
				// Contains needs the whole rectangle inside the client area, not only a corner.
				Assert.True(page.ClientRectangle.Contains(bounds), button.Name + " " + bounds + " liegt nicht in " + page.ClientRectangle);
			}
		}

		[Fact]
		public void QuestionMarkOpensAboutDialog()
		{
			D2rAppWindow window = TestApp.Window;
			ArrayList dialogs = TestApp.Dialogs(delegate { window.c1ToolBar1.Items[0].PerformClick(); });
			Assert.IsType<JcAboutForm>(Assert.Single(dialogs));
		}

		[Fact]
		public void PortalLoginNeedsNameAndPassword()
		{
			D2rAppWindow window = TestApp.Window;
			D2rUser user = new D2rUser();
			user.Username = "admin";
			string caption = null;
			// Valid blocks in a modal login form, so a WinForms timer ticking on the same thread
			// finds that form, records its caption, enters the password and closes it with OK.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					JcLoginForm login = form as JcLoginForm;
					if (login != null && login.Modal)
					{
						caption = login.Text;
						login.textPassword.Text = "geheim";
						login.DialogResult = DialogResult.OK;
						return;
					}
				}
			};
			timer.Start();
			// The user has only a name, so Valid has to ask for the password.
			bool valid = user.Valid;
			timer.Stop();
			Assert.True(valid);
			Assert.Equal("portal.example Admin-Portal Login", caption);
			// The password entered in the form ends up on the user.
			Assert.Equal("geheim", user.Password);
		}
	}
}
