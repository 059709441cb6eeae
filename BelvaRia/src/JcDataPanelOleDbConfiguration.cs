/*
 * Edits and checks the settings of one OLE DB connection. Provider, DataSource and
 * ConnectionStringBase read and write the edit controls directly, and InitializeJcControl binds a
 * read-only label to each one for view mode. InputOk checks the fields in a fixed order.
 * ConnectionOk calls InputOk and then test-opens a connection built from CreateParameterSet.
 * CreateConnection combines both checks. If the panel is not configured and the connection is
 * optional, it asks the user once whether to continue; the UserNotified flag records this and any
 * change to the provider, data source or options clears it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;

namespace BelvaRia
{
   public class JcDataPanelOleDbConfiguration : JcDataPanelDbConfigurationBase
   {
      #region Init

      #region designed
      protected System.Windows.Forms.Label labelDataSource;
      protected JcTextBox jcTextBoxDataSource;
      protected System.Windows.Forms.Label labelConnectionStringBase;
      protected JcTextBox jcTextBoxConnectionStringBase;
      private JcComboBox jcComboBoxProvider;
      private System.Windows.Forms.Button buttonSelectDataSource;
      protected System.Windows.Forms.Label labelProvider;
      private JcDataLabel jcDataLabelDataSource;
      protected System.Windows.Forms.Label labelProviderV;
      protected System.Windows.Forms.Label labelDataSourceV;
      private JcDataLabel jcDataLabelProvider;
      private JcDataLabel jcDataLabelConnectionStringBase;
      protected System.Windows.Forms.Label labelConnectionStringBaseV;
      /// <summary>
      /// Holds the designer-created components, such as the text boxes and data labels, so Dispose
      /// can release them together.
      /// </summary>
      private System.ComponentModel.IContainer components;

      public JcDataPanelOleDbConfiguration()
      {
         // This call is required by the Windows Form Designer.
         InitializeComponent();
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Managed components are released only on an explicit dispose, not from a finalizer.
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.labelConnectionStringBase = new System.Windows.Forms.Label();
         this.jcTextBoxConnectionStringBase = new JcTextBox(this.components);
         this.labelDataSource = new System.Windows.Forms.Label();
         this.jcTextBoxDataSource = new JcTextBox(this.components);
         this.jcDataLabelDataSource = new JcDataLabel(this.components);
         this.labelProviderV = new System.Windows.Forms.Label();
         this.labelDataSourceV = new System.Windows.Forms.Label();
         this.jcDataLabelProvider = new JcDataLabel(this.components);
         this.jcComboBoxProvider = new JcComboBox(this.components);
         this.buttonSelectDataSource = new System.Windows.Forms.Button();
         this.labelProvider = new System.Windows.Forms.Label();
         this.jcDataLabelConnectionStringBase = new JcDataLabel(this.components);
         this.labelConnectionStringBaseV = new System.Windows.Forms.Label();
         this.panelMain.SuspendLayout();
         this.panelEdit.SuspendLayout();
         this.panelView.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxConnectionStringBase)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxDataSource)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelDataSource)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelProvider)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelConnectionStringBase)).BeginInit();
         this.SuspendLayout();
         // 
         // panelMain
         // 
         this.panelMain.Name = "panelMain";
         this.panelMain.Size = new System.Drawing.Size(448, 128);
         // 
         // panelEdit
         // 
         this.panelEdit.Controls.Add(this.labelProvider);
         this.panelEdit.Controls.Add(this.buttonSelectDataSource);
         this.panelEdit.Controls.Add(this.jcComboBoxProvider);
         this.panelEdit.Controls.Add(this.labelConnectionStringBase);
         this.panelEdit.Controls.Add(this.jcTextBoxConnectionStringBase);
         this.panelEdit.Controls.Add(this.labelDataSource);
         this.panelEdit.Controls.Add(this.jcTextBoxDataSource);
         this.panelEdit.Location = new System.Drawing.Point(8, 8);
         this.panelEdit.Name = "panelEdit";
         this.panelEdit.Size = new System.Drawing.Size(384, 116);
         this.panelEdit.Controls.SetChildIndex(this.buttonTestConnection, 0);
         this.panelEdit.Controls.SetChildIndex(this.buttonSave, 0);
         this.panelEdit.Controls.SetChildIndex(this.jcTextBoxPassword, 0);
         this.panelEdit.Controls.SetChildIndex(this.labelUser, 0);
         this.panelEdit.Controls.SetChildIndex(this.jcTextBoxUsername, 0);
         this.panelEdit.Controls.SetChildIndex(this.labelPassword, 0);
         this.panelEdit.Controls.SetChildIndex(this.jcTextBoxDataSource, 0);
         this.panelEdit.Controls.SetChildIndex(this.labelDataSource, 0);
         this.panelEdit.Controls.SetChildIndex(this.jcTextBoxConnectionStringBase, 0);
         this.panelEdit.Controls.SetChildIndex(this.labelConnectionStringBase, 0);
         this.panelEdit.Controls.SetChildIndex(this.jcComboBoxProvider, 0);
         this.panelEdit.Controls.SetChildIndex(this.buttonSelectDataSource, 0);
         this.panelEdit.Controls.SetChildIndex(this.labelProvider, 0);
         // 
         // panelView
         // 
         this.panelView.Controls.Add(this.jcDataLabelConnectionStringBase);
         this.panelView.Controls.Add(this.labelConnectionStringBaseV);
         this.panelView.Controls.Add(this.jcDataLabelProvider);
         this.panelView.Controls.Add(this.labelProviderV);
         this.panelView.Controls.Add(this.labelDataSourceV);
         this.panelView.Controls.Add(this.jcDataLabelDataSource);
         this.panelView.Location = new System.Drawing.Point(56, 4);
         this.panelView.Name = "panelView";
         this.panelView.Size = new System.Drawing.Size(388, 104);
         this.panelView.Controls.SetChildIndex(this.jcDataLabelDataSource, 0);
         this.panelView.Controls.SetChildIndex(this.buttonEdit, 0);
         this.panelView.Controls.SetChildIndex(this.labelUserV, 0);
         this.panelView.Controls.SetChildIndex(this.jcDataLabelUsername, 0);
         this.panelView.Controls.SetChildIndex(this.labelDataSourceV, 0);
         this.panelView.Controls.SetChildIndex(this.labelProviderV, 0);
         this.panelView.Controls.SetChildIndex(this.jcDataLabelProvider, 0);
         this.panelView.Controls.SetChildIndex(this.labelConnectionStringBaseV, 0);
         this.panelView.Controls.SetChildIndex(this.jcDataLabelConnectionStringBase, 0);
         // 
         // buttonTestConnection
         // 
         this.buttonTestConnection.Location = new System.Drawing.Point(220, 88);
         this.buttonTestConnection.Name = "buttonTestConnection";
         this.buttonTestConnection.TabIndex = 6;
         // 
         // buttonEdit
         // 
         this.buttonEdit.Location = new System.Drawing.Point(308, 20);
         this.buttonEdit.Name = "buttonEdit";
         // 
         // buttonSave
         // 
         this.buttonSave.Location = new System.Drawing.Point(300, 88);
         this.buttonSave.Name = "buttonSave";
         this.buttonSave.TabIndex = 7;
         // 
         // labelPassword
         // 
         this.labelPassword.Location = new System.Drawing.Point(8, 96);
         this.labelPassword.Name = "labelPassword";
         this.labelPassword.Size = new System.Drawing.Size(96, 16);
         // 
         // jcTextBoxUsername
         // 
         this.jcTextBoxUsername.Location = new System.Drawing.Point(108, 72);
         this.jcTextBoxUsername.Name = "jcTextBoxUsername";
         this.jcTextBoxUsername.TabIndex = 4;
         this.jcTextBoxUsername.Value = "jcTextBoxUsername";
         // 
         // labelUser
         // 
         this.labelUser.Location = new System.Drawing.Point(4, 72);
         this.labelUser.Name = "labelUser";
         this.labelUser.Size = new System.Drawing.Size(100, 16);
         // 
         // jcTextBoxPassword
         // 
         this.jcTextBoxPassword.Location = new System.Drawing.Point(108, 92);
         this.jcTextBoxPassword.Name = "jcTextBoxPassword";
         this.jcTextBoxPassword.TabIndex = 5;
         this.jcTextBoxPassword.Value = "jcTextBoxPassword";
         // 
         // labelUserV
         // 
         this.labelUserV.Name = "labelUserV";
         // 
         // jcDataLabelUsername
         // 
         this.jcDataLabelUsername.Name = "jcDataLabelUsername";
         // 
         // labelConnectionStringBase
         // 
         this.labelConnectionStringBase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.labelConnectionStringBase.Location = new System.Drawing.Point(4, 52);
         this.labelConnectionStringBase.Name = "labelConnectionStringBase";
         this.labelConnectionStringBase.Size = new System.Drawing.Size(100, 16);
         this.labelConnectionStringBase.TabIndex = 40;
         this.labelConnectionStringBase.Text = "Optionen";
         this.labelConnectionStringBase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // jcTextBoxConnectionStringBase
         // 
         this.jcTextBoxConnectionStringBase.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
         this.jcTextBoxConnectionStringBase.Location = new System.Drawing.Point(108, 52);
         this.jcTextBoxConnectionStringBase.Name = "jcTextBoxConnectionStringBase";
         this.jcTextBoxConnectionStringBase.QualifiedName = "";
         this.jcTextBoxConnectionStringBase.Size = new System.Drawing.Size(268, 20);
         this.jcTextBoxConnectionStringBase.TabIndex = 3;
         this.jcTextBoxConnectionStringBase.Tag = null;
         // 
         // labelDataSource
         // 
         this.labelDataSource.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.labelDataSource.Location = new System.Drawing.Point(4, 28);
         this.labelDataSource.Name = "labelDataSource";
         this.labelDataSource.Size = new System.Drawing.Size(100, 16);
         this.labelDataSource.TabIndex = 38;
         this.labelDataSource.Text = "Datenquelle";
         this.labelDataSource.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // jcTextBoxDataSource
         // 
         this.jcTextBoxDataSource.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
         this.jcTextBoxDataSource.Location = new System.Drawing.Point(108, 28);
         this.jcTextBoxDataSource.Name = "jcTextBoxDataSource";
         this.jcTextBoxDataSource.QualifiedName = "";
         this.jcTextBoxDataSource.Size = new System.Drawing.Size(228, 20);
         this.jcTextBoxDataSource.TabIndex = 1;
         this.jcTextBoxDataSource.Tag = null;
         // 
         // jcDataLabelDataSource
         // 
         this.jcDataLabelDataSource.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.jcDataLabelDataSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.jcDataLabelDataSource.ForeColor = System.Drawing.Color.DarkBlue;
         this.jcDataLabelDataSource.Location = new System.Drawing.Point(108, 24);
         this.jcDataLabelDataSource.Name = "jcDataLabelDataSource";
         this.jcDataLabelDataSource.QualifiedName = "";
         this.jcDataLabelDataSource.Size = new System.Drawing.Size(188, 20);
         this.jcDataLabelDataSource.TabIndex = 37;
         this.jcDataLabelDataSource.Tag = null;
         this.jcDataLabelDataSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // labelProviderV
         // 
         this.labelProviderV.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.labelProviderV.Location = new System.Drawing.Point(8, 48);
         this.labelProviderV.Name = "labelProviderV";
         this.labelProviderV.Size = new System.Drawing.Size(96, 16);
         this.labelProviderV.TabIndex = 41;
         this.labelProviderV.Text = "Datenbank";
         this.labelProviderV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // labelDataSourceV
         // 
         this.labelDataSourceV.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.labelDataSourceV.Location = new System.Drawing.Point(8, 28);
         this.labelDataSourceV.Name = "labelDataSourceV";
         this.labelDataSourceV.Size = new System.Drawing.Size(96, 16);
         this.labelDataSourceV.TabIndex = 40;
         this.labelDataSourceV.Text = "Server";
         this.labelDataSourceV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // jcDataLabelProvider
         // 
         this.jcDataLabelProvider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.jcDataLabelProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.jcDataLabelProvider.ForeColor = System.Drawing.Color.DarkBlue;
         this.jcDataLabelProvider.Location = new System.Drawing.Point(108, 44);
         this.jcDataLabelProvider.Name = "jcDataLabelProvider";
         this.jcDataLabelProvider.QualifiedName = "";
         this.jcDataLabelProvider.Size = new System.Drawing.Size(104, 20);
         this.jcDataLabelProvider.TabIndex = 42;
         this.jcDataLabelProvider.Tag = null;
         this.jcDataLabelProvider.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // jcComboBoxProvider
         // 
         this.jcComboBoxProvider.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
         this.jcComboBoxProvider.DisplayMember = "OptionKey";
         this.jcComboBoxProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.jcComboBoxProvider.Location = new System.Drawing.Point(108, 4);
         this.jcComboBoxProvider.Name = "jcComboBoxProvider";
         this.jcComboBoxProvider.QualifiedName = "";
         this.jcComboBoxProvider.Size = new System.Drawing.Size(228, 21);
         this.jcComboBoxProvider.TabIndex = 0;
         // 
         // buttonSelectDataSource
         // 
         this.buttonSelectDataSource.Location = new System.Drawing.Point(340, 28);
         this.buttonSelectDataSource.Name = "buttonSelectDataSource";
         this.buttonSelectDataSource.Size = new System.Drawing.Size(36, 20);
         this.buttonSelectDataSource.TabIndex = 2;
         this.buttonSelectDataSource.Text = "...";
         // 
         // labelProvider
         // 
         this.labelProvider.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.labelProvider.Location = new System.Drawing.Point(4, 8);
         this.labelProvider.Name = "labelProvider";
         this.labelProvider.Size = new System.Drawing.Size(100, 16);
         this.labelProvider.TabIndex = 44;
         this.labelProvider.Text = "Provider";
         this.labelProvider.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // jcDataLabelConnectionStringBase
         // 
         this.jcDataLabelConnectionStringBase.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.jcDataLabelConnectionStringBase.ForeColor = System.Drawing.Color.DarkBlue;
         this.jcDataLabelConnectionStringBase.Location = new System.Drawing.Point(0, 0);
         this.jcDataLabelConnectionStringBase.Name = "jcDataLabelConnectionStringBase";
         this.jcDataLabelConnectionStringBase.QualifiedName = "";
         this.jcDataLabelConnectionStringBase.TabIndex = 37;
         this.jcDataLabelConnectionStringBase.Tag = null;
         this.jcDataLabelConnectionStringBase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // labelConnectionStringBaseV
         // 
         this.labelConnectionStringBaseV.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.labelConnectionStringBaseV.Location = new System.Drawing.Point(92, 72);
         this.labelConnectionStringBaseV.Name = "labelConnectionStringBaseV";
         this.labelConnectionStringBaseV.Size = new System.Drawing.Size(96, 16);
         this.labelConnectionStringBaseV.TabIndex = 45;
         this.labelConnectionStringBaseV.Text = "Datenbank";
         this.labelConnectionStringBaseV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // JcDataPanelOleDbConfiguration
         // 
         this.Name = "JcDataPanelOleDbConfiguration";
         this.Password = "jcTextBoxPassword";
         this.ShowEditButton = true;
         this.ShowSaveButton = true;
         this.Size = new System.Drawing.Size(448, 128);
         this.Username = "jcTextBoxUsername";
         this.panelMain.ResumeLayout(false);
         this.panelEdit.ResumeLayout(false);
         this.panelView.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxConnectionStringBase)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxDataSource)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelDataSource)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelProvider)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.jcDataLabelConnectionStringBase)).EndInit();
         this.ResumeLayout(false);
      }

      #endregion

      #endregion

      #endregion

      #region Object Implementation
      #endregion

      #region eigene Implementation
      /// <summary>
      /// The type is fixed: the getter always returns OleDb and the setter ignores the value it is
      /// given.
      /// </summary>
      public override JcDbType DbType 
      {
         get { return JcDbType.OleDb; }
         set { base.DbType = JcDbType.OleDb; }
      }

      public string Provider
      {
         get 
         {
            // Returns an empty string while the combo box does not exist yet, which InputOk treats
            // as a missing provider.
            if (jcComboBoxProvider != null)
            {
               return jcComboBoxProvider.Text;
            }
            return "";
         }
         set { jcComboBoxProvider.Text = value; }
      }

      public string DataSource
      {
         get { return jcTextBoxDataSource.Text; }
         set { jcTextBoxDataSource.Value = value; }
      }

      public string ConnectionStringBase
      {
         get { return jcTextBoxConnectionStringBase.Text; }
         set { jcTextBoxConnectionStringBase.Value = value; }
      }

      /// <summary>
      /// The Initialised guard stops repeated calls from adding the same data bindings and event
      /// handlers again; adding a second binding for "Value" would throw.
      /// </summary>
      public override void InitializeJcControl()
      {
         if (!Initialised)
         {
            // jcComboBoxProvider
            jcDataLabelProvider.DataBindings.Add("Value", this, "Provider");
            // Each view-mode label takes the position and size of its edit control, so switching
            // between edit and view mode keeps the layout.
            jcDataLabelProvider.Location = jcComboBoxProvider.Location;
            jcDataLabelProvider.Size = jcComboBoxProvider.Size;
            jcDataLabelProvider.Font = DataLabelFont();
            labelProviderV.Location = labelProvider.Location;
            labelProviderV.Size = labelProvider.Size;

            // These two entries are the only choices, because the combo box is a DropDownList.
            jcComboBoxProvider.Items.Add("Microsoft.Jet.OLEDB.4.0");
            jcComboBoxProvider.Items.Add("MySQL");
            jcComboBoxProvider.SelectedIndexChanged += new EventHandler(jcComboBoxProvider_SelectedIndexChanged);

            // jcTextBoxDataSource
            jcDataLabelDataSource.DataBindings.Add("Value", this, "DataSource");
            jcDataLabelDataSource.Location = jcTextBoxDataSource.Location;
            jcDataLabelDataSource.Size = jcTextBoxDataSource.Size;
            jcDataLabelDataSource.Font = DataLabelFont();
            labelDataSourceV.Location = labelDataSource.Location;
            labelDataSourceV.Size = labelDataSource.Size;
            jcTextBoxDataSource.TextChanged += new EventHandler(jcTextBoxDataSource_TextChanged);

            // jcTextBoxConnectionStringBase
            jcDataLabelConnectionStringBase.DataBindings.Add("Value", this, "ConnectionStringBase");
            jcDataLabelConnectionStringBase.Location = jcTextBoxConnectionStringBase.Location;
            jcDataLabelConnectionStringBase.Size = jcTextBoxConnectionStringBase.Size;
            jcDataLabelConnectionStringBase.Font = DataLabelFont();
            labelConnectionStringBaseV.Location = labelConnectionStringBase.Location;
            labelConnectionStringBaseV.Size = labelConnectionStringBase.Size;
            jcTextBoxConnectionStringBase.TextChanged += new EventHandler(jcTextBoxConnectionStringBase_TextChanged);

            // TabIndex
            jcComboBoxProvider.TabIndex = 0;
            jcTextBoxDataSource.TabIndex = 1;
            jcTextBoxConnectionStringBase.TabIndex = 2;
            jcTextBoxUsername.TabIndex = 3;
            jcTextBoxPassword.TabIndex = 4;

            base.InitializeJcControl();
         }
      }

      /// <summary>
      /// Checks provider, then data source, then user name, and stops at the first empty one; for
      /// example, a Jet provider with an empty data source fails on the second check. The message
      /// and focus change happen only when the connection is mandatory; otherwise the method just
      /// returns false.
      /// </summary>
      public override bool InputOk()
      {
         bool ok = false;
         // Reads the property once so all three branches use the same value.
         bool ConnectionMandatory = this.ConnectionMandatory;
         if (Provider == "")
         {
            if (ConnectionMandatory)
            {
               JcContext.MessageBoxOkInformation("Bitte einen Provider für die " + DataSource + " auswählen");
               jcComboBoxProvider.Focus();
            }
         }
         else if (DataSource == "")
         {
            if (ConnectionMandatory)
            {
               JcContext.MessageBoxOkInformation("Bitte die " + labelDataSource.Text + " angeben");
               jcTextBoxDataSource.Focus();
            }
         }
         else if (Username == "")
         {
            if (ConnectionMandatory)
            {
               JcContext.MessageBoxOkInformation("Bitte einen Benutzernamen für die " + DataSource + " angeben");
               jcTextBoxUsername.Focus();
            }
         }
         else
         {
            ok = true;
         }
         return ok;
      }

      /// <summary>
      /// Returns the result of a real open and close when the input is complete. Incomplete input
      /// returns true if the connection is optional and false if it is mandatory.
      /// </summary>
      public override bool ConnectionOk()
      {
         bool inputOk = InputOk();
         bool ok = inputOk;
         bool ConnectionMandatory = this.ConnectionMandatory;
         if (!ok && !ConnectionMandatory)
         {
            ok = true;
         }
         if (inputOk)
         {
            // Resets the result to false so that a failed open leaves it false.
            ok = false;
            // Sets the wait cursor and refreshes so the change shows before the open call blocks
            // the UI thread.
            this.Cursor = Cursors.WaitCursor;
            this.Refresh();
            JcOleDbConnection con = new JcOleDbConnection(CreateParameterSet());
            try
            {
               try
               {
                  JcContext.SetStatus("Überprüfe Datenbank " + DataSource + " (" + Provider + ")");
                  TryConnection(con);
                  ok = true;
               }
               catch (OleDbException e)
               {
                  jcTextBoxDataSource.Focus();
                  // The OleDbException is wrapped in a warning-level JcException, and the outer
                  // catch turns it into a status line and a message box. Exceptions of other types
                  // leave the method after the finally block.
                  throw new JcException(JcErrorLevel.Warning, "", e, "");
               }
            }
            catch (JcException je)
            {
               JcContext.SetStatus(je.Message);
               JcContext.MessageBoxOkWarning(je.FullMessage);
            }
            finally
            {
               // Runs on every path: it restores the cursor and disposes the test connection.
               this.Cursor = Cursors.Default;
               this.Refresh();
               if (con != null)
               {
                  con.Dispose();
               }
            }
         }
         return ok;
      }

      /// <summary>
      /// Exceptions from Open pass up to ConnectionOk; the success status is set only after the
      /// connection has been closed.
      /// </summary>
      private void TryConnection(JcOleDbConnection con)
      {
         con.Open();
         con.Close();
         JcContext.SetStatus("Datenbank " + DataSource + " überprüft");
      }

      /// <summary>
      /// Returns null in three cases: mandatory input is incomplete, the test connection fails, or
      /// the user cancels the warning. InputOk runs again inside ConnectionOk.
      /// </summary>
      public override JcDbConnection CreateConnection()
      {
         JcOleDbConnection con = null;
         if (InputOk())
         {
            if (ConnectionOk())
            {
               con = new JcOleDbConnection(CreateParameterSet());
            }
         }
         else
         {
            if (!ConnectionMandatory)
            {
               bool accepted = true;
               // Asks at most once until one of the change handlers clears UserNotified; a cancel
               // leaves it false, so the question comes back on the next call.
               if (!UserNotified)
               {
                  accepted = (JcContext.MessageBoxOkCancelWarning("Die Verbindung mit der " + DataSource + " ist noch nicht konfiguriert.\nWollen Sie dennoch fortesetzen?") == DialogResult.OK);
                  if (accepted)
                  {
                     UserNotified = true;
                  }
               }
               if (accepted)
               {
                  con = new JcOleDbConnection(CreateParameterSet());
               }
            }
         }
         return con;
      }

      /// <summary>
      /// Copies the OLE DB fields only from a JcOleDbParameterSet or a subclass of it; the base
      /// method handles the rest of the set, so it runs in every case.
      /// </summary>
      public override void SetParameterSet(JcDbParameterSet parSet)
      {
         if (typeof(JcOleDbParameterSet).IsInstanceOfType(parSet))
         {
            JcOleDbParameterSet ps = (JcOleDbParameterSet)parSet;
            this.Provider = ps.Provider;
            this.DataSource = ps.DataSource;
            this.ConnectionStringBase = ps.ConnectionStringBase;
         }
         base.SetParameterSet(parSet);
      }

      /// <summary>
      /// Returns the OLE DB type so the cast in CreateParameterSet holds.
      /// </summary>
      protected override JcDbParameterSet NewParameterSet()
      {
         JcDbParameterSet ps = new JcOleDbParameterSet();
         return ps;
      }

      /// <summary>
      /// Takes a fresh snapshot of the current control values on every call, so later edits do not
      /// change a set that has already been returned.
      /// </summary>
      public override JcDbParameterSet CreateParameterSet()
      {
         JcOleDbParameterSet ps = (JcOleDbParameterSet)NewParameterSet();
         ps.Provider = Provider;
         ps.DataSource = DataSource;
         ps.ConnectionStringBase = ConnectionStringBase;
         ps.Username = Username;
         ps.Password = Password;
         return ps;
      }

      public event EventHandler ProviderChanged;
      /// <summary>
      /// Clears UserNotified so that changed settings bring back the warning in CreateConnection.
      /// </summary>
      private void jcComboBoxProvider_SelectedIndexChanged(object sender, EventArgs e)
      {
         this.UserNotified = false;
         if (ProviderChanged != null)
         {
            // The sender is the new text, not the control.
            ProviderChanged(jcComboBoxProvider.Text, new EventArgs());
         }
      }

      public event EventHandler DataSourceChanged;
      private void jcTextBoxDataSource_TextChanged(object sender, EventArgs e)
      {
         // Same pattern as the provider handler: the flag is cleared and the sender is the text of
         // the data source box.
         this.UserNotified = false;
         if (DataSourceChanged != null)
         {
            DataSourceChanged(jcTextBoxDataSource.Text, new EventArgs());
         }
      }

      public event EventHandler ConnectionStringBaseChanged;
      private void jcTextBoxConnectionStringBase_TextChanged(object sender, EventArgs e)
      {
         // Same pattern again: the flag is cleared and the sender is the text of the options box.
         this.UserNotified = false;
         if (ConnectionStringBaseChanged != null)
         {
            ConnectionStringBaseChanged(jcTextBoxConnectionStringBase.Text, new EventArgs());
         }
      }
      #endregion
   }
}
