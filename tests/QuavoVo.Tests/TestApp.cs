using System;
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
		/// Runs the action, which opens a modal dialog, closes that dialog and returns it.
		/// </summary>
		public static Form CloseNextDialog(MethodInvoker action)
		{
			Form dialog = null;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						dialog = form;
						timer.Stop();
						form.Close();
						return;
					}
				}
			};
			timer.Start();
			action();
			timer.Stop();
			return dialog;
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
