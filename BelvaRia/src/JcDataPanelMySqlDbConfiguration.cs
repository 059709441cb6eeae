/*
 * Fixes the database type to MySQL and replaces ConnectionOk with a real test. With complete input
 * it opens and closes a connection to the entered database, shows a wait cursor meanwhile and
 * reports failures in the status line and a warning box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcDataPanelMySqlDbConfiguration : JcDataPanelSqlDbConfigurationBase
	{
		private System.ComponentModel.IContainer components;
		//
		// Destruktor
		//
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		//
		// Designer-Code
		//
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		//
		//--- Konstruktor ---
		//
		public JcDataPanelMySqlDbConfiguration()
			: base()
		{
			InitializeComponent();
		}
		//
		//-------- Methoden ---------
		//
		public override JcDbType DbType
		{
			get { return JcDbType.MySql; }
			// Assignments are ignored, so NewConnection always builds a JcMySqlConnection here.
			set { ; }
		}
		//
		// Überprüfung des Zugriffs auf die Datenbank
		//
		public override bool ConnectionOk()
		{
			// Outcomes: incomplete and not mandatory returns true; incomplete and mandatory
			// returns false; complete returns true only if the test connection opens.
			bool result = InputOk();
			bool required = result;
			if (!required && !this.ConnectionMandatory)
			{
				required = true;
			}
			if (result)
			{
				JcDbConnection conCheck = null;
				// Reset so that a failed test returns false.
				required = false;

				this.Cursor = Cursors.WaitCursor;
				// Refresh shows the wait cursor before the blocking open.
				this.Refresh();

				try
				{
					JcContext.SetStatus("Überprüfe Datenbank " + Database + " auf " + Host + ".");
					conCheck = NewConnection(Host, Database, Username, Password);
					try
					{
						TryConnection(conCheck);
						required = true;
					}
					catch (Exception ex)
					{
						jcTextBoxDatabase.Focus();
						// Any failure is wrapped as a warning JcException so the outer catch
						// reports it in one place.
						throw new JcException(JcErrorLevel.Warning, "Ausnahme: ", ex);
					}
				}
				catch (JcException ex)
				{
					JcContext.SetStatus(ex.Message);
					JcContext.MessageBoxOkWarning(ex.FullMessage);
				}
				finally
				{
					this.Cursor = Cursors.Default;
					this.Refresh();
					// conCheck is null when NewConnection threw; otherwise it is disposed whether
					// or not the test passed.
					if (conCheck != null)
						conCheck.Dispose();
				}
			}
			return required;
		} 
	}
}
