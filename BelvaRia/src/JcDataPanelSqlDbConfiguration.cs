/*
 * Checks an SQL Server connection entered on the panel and can create a missing database.
 * ConnectionOk first validates the input, then opens a connection to the host without a database
 * name, then one to the named database. Only error 4060 leads to the question whether to create
 * the database, and a confirmed, successful CreateDatabase then makes the check succeed.
 * CreateDatabase waits for up to ten one-second steps until the new database accepts a connection.
 * SQL errors are reported through message boxes and end in a false result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Configuration panel for an SQL Server connection.
	/// </summary>
	public class JcDataPanelSqlDbConfiguration : JcDataPanelSqlDbConfigurationBase
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true; the base class is
			// disposed in either case.
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxDatabase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxHost)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelEdit.SuspendLayout();
            this.panelView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).BeginInit();
            this.SuspendLayout();
            // 
            // JcDataPanelSqlDbConfiguration
            // 
            this.Name = "JcDataPanelSqlDbConfiguration";
            this.ShowEditButton = true;
            this.ShowSaveButton = true;
            ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxDatabase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxHost)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelEdit.ResumeLayout(false);
            this.panelView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		public JcDataPanelSqlDbConfiguration()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}	

		/// <summary>
		/// Always returns MsSql; assigned values are ignored.
		/// </summary>
		public override JcDbType DbType
		{
			get{ return JcDbType.MsSql; }
			set{ }
		}

		public override bool ConnectionOk()
		{
			bool ok = InputOk();
			bool result = ok;
			// Invalid input counts as success when ConnectionMandatory is false, so an optional,
			// empty configuration passes. With valid input this value is reset below and the real
			// check decides.
			if ( ! result && !this.ConnectionMandatory)
			{
				result = true;
			}
			
			if (ok)
			{
				result = false;
				
				this.Cursor = Cursors.WaitCursor;
                this.Refresh();
				// This connection has no database name, so a failure here points at the host or
				// login, and focus moves to the host box.
				JcDbConnection dc = this.NewConnection( this.Host, "", this.Username, this.Password);
                string dbInfo = this.DbType + this.ToString() + " Server";
				try
				{
					// Check that the server is reachable
					try
					{
						JcContext.SetStatus("Überprüfe "+dbInfo+" auf " + this.Host);
						dc.Open();
						dc.Close();
					}
					catch (System.Data.SqlClient.SqlException sqlEx)
					{
						this.jcTextBoxHost.Focus();
                        throw new JcException( JcErrorLevel.Warning, "", sqlEx, "");
					}
					
					System.Windows.Forms.DialogResult dlgResult = System.Windows.Forms.DialogResult.Cancel;
                    JcContext.SetStatus( dbInfo + " auf " + this.Host + " gefunden, überprüfe Datenbank " + this.Database);
                   // The server connection is disposed before it is replaced; finally disposes
                   // whichever connection dc holds last.
                   dc.Dispose();
                   dc = new JcSqlConnection(this.Host, this.Database, this.Username, this.Password);
                   

                    try
                    {
						this.TryConnection( dc);
                        result = true;
                    }
                    catch (System.Data.SqlClient.SqlException oEx)
                    {
						string message = "Datenbank " + this.Database
                             + " auf "+this.Host+ " nicht gefunden";
						JcContext.SetStatus( message);
	
                        // Creation is offered only for error 4060 and only when
                        // AllowCreateDatabase is set. Every other SQL error focuses the database
                        // box and ends as a warning through the outer catch.
                        if ( AllowCreateDatabase && oEx.Errors[0].Number == 4060)
                        {
                            message += "\nSoll versucht werden, die Datenbank zu erstellen?";
                            dlgResult = JcContext.MessageBoxOkCancelQuestion( message);
                        }
                        else
                        {
                            this.jcTextBoxDatabase.Focus();
                            throw new JcException( JcErrorLevel.Warning, "", oEx, "");
                        }
                    }
                    // CreateDatabase runs only after the user confirmed with OK, and only its
                    // success turns the result to true.
                    if (( dlgResult == System.Windows.Forms.DialogResult.OK) && this.CreateDatabase())
                    {
                        result = true;
                    }
				}
				catch (JcException ex)
				{
                    JcContext.SetStatus( ex.Message);
                    JcContext.MessageBoxOkWarning(ex.FullMessage);
                }
                finally
                {
                    // Runs on success and on failure, so the cursor is always restored.
                    this.Cursor = Cursors.Default;
                    this.Refresh();
                    if (dc != null)
                        dc.Dispose();
                }
			}
			return result;
		}

        public override  bool CreateDatabase()
        {
            bool created = false;
            if (this.AllowCreateDatabase)
            {
                try
                {

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    using (JcSqlConnection dc = new JcSqlConnection(this.Host, "", this.Username, this.Password))
                    {
                        // Waiting starts only when CreateDatabase returns a value greater than -2;
                        // otherwise created stays false.
                        if (dc.CreateDatabase(this.Database, false) > -2)
                        {
                            int maxTrials = 10;
                            System.DateTime dt2 = System.DateTime.Now;
                            System.TimeSpan ts = new System.TimeSpan(0, 0, 0, 1);
                            JcContext.SetStatus("Datenbank erstellt; bitte" +
                                    " haben Sie einen Augenblick Geduld," +
                                    " bis die neue Datenbank angesprochen" +
                                    " werden kann");
                            for (int i = 0; i < maxTrials; i++)
                            {
                                // Deadlines are counted from the start time, not from each
                                // attempt: try 1 waits until start+1s and try 10 until start+10s.
                                // If an open attempt itself takes longer than a second, the next
                                // wait is shortened or skipped.
                                dt2 = dt2 + ts;
                                System.DateTime dt =
                                        System.DateTime.Now;
                                while (dt < dt2)
                                {
                                    dt = System.DateTime.Now;
                                    // DoEvents keeps the window processing messages during the
                                    // busy wait, so other event handlers can run in the meantime.
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                // A failed open is swallowed and the loop tries again. After ten
                                // failures the method returns false without a message.
                                try
                                {
                                    using (JcSqlConnection oCon = new JcSqlConnection(this.Host, this.Database, this.Username, this.Password))
                                    {
                                        oCon.Open();
                                        oCon.Close();
                                    }
                                    created = true;
                                    JcContext.SetStatus("Erstellung erfolgreich");
                                }
                                catch
                                {
                                }
                                if (created)
                                {
                                    break;
                                }
                            } // for
                        } // createDatabase
                    } // using
                }
                catch (System.Exception ex)
                {
                    // Any exception, not just SQL errors, is shown here as a warning and leaves
                    // created false.
                    JcContext.MessageBoxOkWarning(this.DatabaseText + " konnte nicht erstellt werden\n" + ex.Message);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }

            }
            return created;
        }
	}

}
