using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelvaRia;
using QuavoVo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuavoVo.Tests
{
	/// <summary>
	/// Starts the program as Main does, behind the licence check: batch mode (message boxes are
	/// answered with OK), the portal user admin/geheim, the program's folder = the test folder.
	/// </summary>
	public static class TestApp
	{
		public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
		private static D2rAppWindow window;

		static TestApp()
		{
			// The test host is the entry assembly here; the program's folder is the test folder.
			typeof(JcContext).GetField("applicationExePath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Dir);
			D2rContext.Init(new string[] { "batchmode", "uid=admin", "pwd=geheim" }, new JcVersionInfo(typeof(D2rAppWindow).Assembly));
			JcContext.XmlPath = Path.Combine(Dir, "xml");
		}

		public static D2rAppWindow Window
		{
			get
			{
				if (window == null)
				{
					window = D2rContext.OpenAppWindow();
					window.Show();
					Application.DoEvents();
				}
				return window;
			}
		}

		/// <summary>
		/// Runs the action with message boxes shown (batch mode off), answers every modal dialog
		/// with OK and returns the dialogs and the message box texts.
		/// </summary>
		public static ArrayList Dialogs(MethodInvoker action)
		{
			ArrayList dialogs = new ArrayList();
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					if (form.Modal)
					{
						FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						dialogs.Add(text == null ? (object)form : text.GetValue(form));
						form.DialogResult = DialogResult.OK;
						form.Close();
					}
				}
			};
			JcContext.BatchMode = false;
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				JcContext.BatchMode = true;
			}
			return dialogs;
		}

		public static T Find<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T) return (T)c;
				T found = Find<T>(c);
				if (found != null) return found;
			}
			return null;
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static D2rDataPanelImportOptions Panel
		{
			get { return Find<D2rDataPanelImportOptions>(Window); }
		}

		/// <summary>
		/// Chooses the Race database as the window does with a stored path.
		/// </summary>
		public static D2rDataPanelImportOptions ChooseRaceDb(string path)
		{
			D2rDataPanelImportOptions panel = Panel;
			Field<JcDataPanelFileSelection>(panel, "jcDataPanelFileSelectionRaceDb").FileName = path;
			panel.InitRaceDb();
			return panel;
		}

		public static int Count(string sql)
		{
			return Convert.ToInt32(JcContext.Connection.ExecuteScalar(sql));
		}

		/// <summary>
		/// Clicks a control as the mouse does (a check box toggles, then raises Click).
		/// </summary>
		public static void Click(Control control)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		public static string NewDbPath(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "quavovo-tests");
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, name + ".mdb");
			File.Delete(path);
			return path;
		}
	}
}
