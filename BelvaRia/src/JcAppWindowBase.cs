/*
 * Base application form that keeps a status bar with a general, a system-connection, a
 * data-connection and a user panel, and runs the startup login. On Load it calls Login and then
 * InitializeJcForm. InitializeJcForm fills every panel and tests the system and data connections
 * by opening and closing each one with a StateChange handler attached, so every state change
 * repaints that connection's traffic-light panel. It then subscribes to the context's user and
 * status events and rebuilds the panel list from the ShowStatusPanelConnection,
 * ShowStatusPanelConnection2 and DoLogin flags. SaveLayout stores window size and application
 * style on logout and on thread exit.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcAppWindowBase.
	/// </summary>
	public class JcAppWindowBase : JcForm
	{
    public System.Windows.Forms.StatusBar statusBar1;
    public System.Windows.Forms.StatusBarPanel statusBarPanelStatus;
    public System.Windows.Forms.StatusBarPanel statusBarPanelConnection;
    public System.Windows.Forms.StatusBarPanel statusBarPanelUser;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// These three flags default to true and are read by SetStatusBarPanels to decide which
		/// optional panels stay on the status bar.
		/// </summary>
		private bool showStatusPanelConnection = true;
		private bool showStatusPanelConnection2 = true;
    private bool doLogin = true;
    public System.Windows.Forms.StatusBarPanel statusBarPanelConnection2;

    public JcAppWindowBase()
    {
      InitializeComponent();
		}

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    override protected void Dispose( bool disposing )
    {
      if(disposing)
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
		}

		#region Windows Form-Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcAppWindowBase));
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanelStatus = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelConnection = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelConnection2 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelUser = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUser)).BeginInit();
			this.SuspendLayout();
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.AddRange(new C1.Win.C1Command.C1Command[] {
																									this.c1CommandClose,
																									this.c1CommandResetForm,
																									this.c1CommandSaveSettings,
																									this.c1CommandSaveDefaults});
			// 
			// imageList1616
			// 
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			this.imageList1616.Images.SetKeyName(0, "");
			this.imageList1616.Images.SetKeyName(1, "");
			this.imageList1616.Images.SetKeyName(2, "");
			this.imageList1616.Images.SetKeyName(3, "");
			this.imageList1616.Images.SetKeyName(4, "");
			this.imageList1616.Images.SetKeyName(5, "");
			this.imageList1616.Images.SetKeyName(6, "");
			this.imageList1616.Images.SetKeyName(7, "");
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			this.imageList2424.Images.SetKeyName(0, "");
			this.imageList2424.Images.SetKeyName(1, "");
			this.imageList2424.Images.SetKeyName(2, "");
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 242);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																									 this.statusBarPanelStatus,
																									 this.statusBarPanelConnection,
																									 this.statusBarPanelConnection2,
																									 this.statusBarPanelUser});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(292, 24);
			this.statusBar1.TabIndex = 5;
			this.statusBar1.Text = "statusBar1";
			// 
			// statusBarPanelStatus
			// 
			this.statusBarPanelStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanelStatus.Name = "statusBarPanelStatus";
			this.statusBarPanelStatus.Text = "statusBarPanelStatus";
			this.statusBarPanelStatus.Width = 10;
			// 
			// statusBarPanelConnection
			// 
			this.statusBarPanelConnection.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelConnection.Name = "statusBarPanelConnection";
			this.statusBarPanelConnection.Text = "statusBarPanelConnection";
			this.statusBarPanelConnection.Width = 148;
			// 
			// statusBarPanelConnection2
			// 
			this.statusBarPanelConnection2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelConnection2.Name = "statusBarPanelConnection2";
			this.statusBarPanelConnection2.Text = "statusBarPanelConnection2";
			this.statusBarPanelConnection2.Width = 155;
			// 
			// statusBarPanelUser
			// 
			this.statusBarPanelUser.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelUser.Name = "statusBarPanelUser";
			this.statusBarPanelUser.Text = "statusBarPanelUser";
			this.statusBarPanelUser.Width = 115;
			// 
			// JcAppWindowBase
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.statusBar1);
			this.Name = "JcAppWindowBase";
			this.Load += new System.EventHandler(this.JcAppWindowBase_Load);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

    public void SetGeneralStatus ( string Message)
    {
      try
      {
        int idx = statusBar1.Panels.IndexOf(statusBarPanelStatus);
        // IndexOf returns -1 once SetStatusBarPanels has removed the panel, so the text is then
        // dropped quietly.
        if (idx > -1)
          statusBar1.Panels[idx].Text = Message;
      }
      catch (Exception e)
      {
        JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem beim Setzen des Status", e));
      }
    }

    public virtual void SetConnectionStatus()
    {
      try
      {
				// The connection is read before the panel lookup, so the error box also covers
				// failures while getting it.
				JcDbConnection connection = JcContext.Connection;
				
        int idx = statusBar1.Panels.IndexOf(statusBarPanelConnection);
        if (idx > -1)
        {
          StatusBarPanel p = statusBar1.Panels[idx];
					SetConnectionStatus (connection, p);
        }
      }
      catch (Exception e)
      {
				JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem beim Setzen des Status", e));
      }
		}

		/// <summary>
		/// Unlike SetConnectionStatus this has no try/catch of its own.
		/// </summary>
		public virtual void SetDataConnectionStatus()
		{
			JcDbConnection connection = JcContext.DataConnection;
				
			int idx = statusBar1.Panels.IndexOf(statusBarPanelConnection2);
			if (idx > -1)
			{
				StatusBarPanel p = statusBar1.Panels[idx];
				SetConnectionStatus (connection, p);
			}
		}

		protected virtual void SetConnectionStatus (JcDbConnection con, StatusBarPanel panel)
		{
			// Mapping used below: a null connection gives a red icon and the text "Nicht
			// initialisiert"; Open gives green with "Offen"; Closed gives yellow with "Bereit";
			// any other state gives red with the state's own name, e.g. "Connecting".
			ConnectionState state = ConnectionState.Closed;
			string text = ConnectionState.Closed.ToString();
			string icon="";
			
			try
			{
				if (con == null)
				{
					state = System.Data.ConnectionState.Broken;
					text = "Nicht initialisiert";
				}
				else
				{
					state = con.State;
					text = state.ToString();
				}

				switch (state)
				{
					case System.Data.ConnectionState.Open:
						text = "Offen";
						icon = "trafficlight_green.ico";
						break;
					case System.Data.ConnectionState.Closed:
						text = "Bereit";
						icon = "trafficlight_yellow.ico";
						break;
					case System.Data.ConnectionState.Broken:
					default:
						icon = "trafficlight_red.ico";
						break;
				}
	            
				if (icon != "")
					panel.Icon = JcContext.GetIcon(icon);
          panel.Text = text;
				return;
			}
			catch{}
		}

    protected void SetUserStatus()
    {
      string userName = "";
      try
      {
        // A UserId of 0 counts as not logged in; a null CurrentUser throws here and is reported as
        // a warning.
        userName = JcContext.CurrentUser.UserId != 0 ? JcContext.CurrentUser.Username : "nicht eingeloggt";
        StatusBarPanel p = statusBar1.Panels[statusBar1.Panels.IndexOf(statusBarPanelUser)];
        p.Icon = JcContext.GetIcon("user3.ico");
        RedrawMenu();
      }
      catch (Exception ex)
      {
        JcContext.MessageBoxOkWarning(ex.Message);
      }
      finally
      {
        // Runs even when the try failed, so a failed lookup leaves the panel showing an empty
        // name.
        statusBar1.Panels[statusBar1.Panels.IndexOf(statusBarPanelUser)].Text = userName;
      }

    }

    public bool ShowStatusPanelConnection
    {
      get {return showStatusPanelConnection;}
      set {showStatusPanelConnection = value;}
    }

    /// <summary>
    /// if DataConnection is used this panel shows the status of this second connection
    /// </summary>
    public bool ShowStatusPanelConnection2
    {
      get {return showStatusPanelConnection2;}
      set {showStatusPanelConnection2 = value;}
    }

    public virtual void SetStatusBarPanels()
    {
      // Rebuilds in a fixed order; removed panels stay alive as fields, which is why the setters
      // look each panel up with IndexOf.
      statusBar1.Panels.Clear();
      statusBar1.Panels.Add(statusBarPanelStatus);
      if (ShowStatusPanelConnection)
      {
        statusBar1.Panels.Add(statusBarPanelConnection);
      }
      if (ShowStatusPanelConnection2)
      {
        statusBar1.Panels.Add(statusBarPanelConnection2);
      }
      if (DoLogin)
      {
        statusBar1.Panels.Add(statusBarPanelUser);
      }
    }

    public System.Windows.Forms.Form OpenForm(Type formType, bool allowCopies)
    {
      return OpenForm(formType, allowCopies, null);
    }

    public System.Windows.Forms.Form OpenForm(Type formType, bool allowCopies, JcWhereClause whereClause)
    {
      return OpenForm(formType, allowCopies, whereClause, null);
    }

    /// <summary>
    /// Opens and shows a new instance created by JcLib.NewForm. A data form gets the where clause
    /// for its data adapter before it is shown and loads its data, and the filter values for its
    /// grid after that.
    /// </summary>
    public System.Windows.Forms.Form OpenForm(Type formType, bool allowCopies, JcWhereClause whereClause, NameValueCollection filterVals)
    {
      System.Windows.Forms.Form form = JcLib.NewForm(formType, allowCopies);
      JcDataForm dataForm = form as JcDataForm;
      if (dataForm != null && whereClause != null && dataForm.SourceDataAdapter != null)
      {
        dataForm.SourceDataAdapter.WhereClause = whereClause;
      }
      
      form.Show();
      if (dataForm != null)
      {
        dataForm.SetFilter(filterVals, true);
      }
      form.Focus();
      return form;
    }

	public bool DoLogin
	{
		get
		{
			return doLogin;
		}
		set
		{
			doLogin = value;
		}
	}

		#region Event Handlers
		private void status_Change(object sender, EventArgs e)
		{
			// The status text travels as the event's sender and is read with ToString, not from
			// the event args.
			SetGeneralStatus(sender.ToString());
		}

		private void currentUser_Change(object sender, EventArgs e)
		{
			RedrawMenu();

			SetUserStatus();
		}
		#endregion

		public virtual void InitDataConnection()
		{
			if (ShowStatusPanelConnection2)
			{
				if (JcContext.UseDataConnection || JcContext.UseDataDb)
				{
					JcDbConnection data  = JcContext.DataConnection;
					if (data!=null)
					{
						// When both connections use the same parameters, the second panel is
						// hidden instead of tested; it leaves the bar only at the next
						// SetStatusBarPanels.
						if (data.ParametersEqual(JcContext.Connection))
						{
							ShowStatusPanelConnection2 = false;
						}
						else
						{
							try
							{
								// The handler is attached before Open so the Open and Close
								// transitions already repaint the data panel.
								data.StateChange += new StateChangeEventHandler(DataConnection_StateChange);
								data.Open();
								data.Close();
								SetConnectionPanelToolTipText (statusBarPanelConnection2, JcContext.ConfigCheck.DataDbText, data);
							}
							catch (Exception ex)
							{
								// The handler stays attached even if opening fails.
								JcContext.MessageBoxOkWarning("Problem mit der Datenverbindung\n"+ex.Message);
							}
						}
					}
				}
			}
		}

		protected void SetConnectionPanelToolTipText (StatusBarPanel panel, string baseText, JcDbConnection con)
		{
			// Example: base text "Sys", connection with Database "app" and Host "srv" gives "Sys
			// app auf srv"; an Oracle connection gives "Sys user@source" instead. With a null
			// connection the tooltip is just the base text plus a trailing space.
			if (baseText.Length > 0)
				baseText += " ";

			if (con is JcOracleConnection)
			{
				baseText += con.Username + "@"+ ((JcOracleConnection) con).DataSource;
			}
			else if (con != null)
			{
				baseText += con.Database + " auf "+con.Host;
			}
			panel.ToolTipText = baseText;
		}

		private void DataConnection_StateChange(object sender, StateChangeEventArgs e)
		{
			SetDataConnectionStatus();
		}

		public virtual void InitSystemConnection()
		{
			JcDbConnection con = JcContext.Connection;
			if (con != null)
			{
				con.StateChange +=new StateChangeEventHandler(connection_StateChange);
				// Opening and closing at once tests the connection and leaves the panel at Closed;
				// a failure from Open is not caught here.
				con.Open();
				con.Close();
				if (JcContext.ConfigCheck != null)
				{
					SetConnectionPanelToolTipText (statusBarPanelConnection, JcContext.ConfigCheck.SysDbText, con);
				}
			}
		}

		private void connection_StateChange(object sender, StateChangeEventArgs e)
		{
			SetConnectionStatus();
		}

    protected virtual string DefaultUserName()
    {
      string user = "admin";
      try
      {
        // "admin" is kept if the system user name cannot be read.
        user = SystemInformation.UserName;
      }
      catch{};

      return user;
    }

    public virtual bool Login()
    {
      // valid is only set on the login path, so with DoLogin false this returns false even though
      // a user has been set.
      bool valid = false;

      try
      {
        if (DoLogin)
        {
          JcUser user = NewUser();
          // Preset start-up credentials replace the empty ones before Valid is checked.
          if (JcContext.StartUpUser != "")
          {
            user.Username = JcContext.StartUpUser;
            user.Password = JcContext.StartUpPassword;
          }

          valid = user.Valid;

          if (valid)
          {
            JcContext.CurrentUser = user;
            LoadControlSize(this);

						string a = JcContext.UserConfig("AppStyle", "");
						if (a.Length > 0)
							BelvaRia.Styles.JcAppStyleHandler.ChangeStyle(a);
         }
          // Runs whether or not the login was valid, so a failed login shows "nicht eingeloggt".
          SetUserStatus();
        }
        else
        {
          JcUser user = new JcUser();
          // A nonzero id makes SetUserStatus and Application_ThreadExit treat this synthetic user
          // as logged in.
          user.UserId = 1;
					user.Username = DefaultUserName();
					// Only these two licence-holder values get the sysadmins privilege.
					if (JcContext.License.Lizenzinhaber=="examplevendor" || JcContext.License.Lizenzinhaber == "EXC")
					{
						user.Privileges.Add ("sysadmins");
					}
          LoadControlSize(this);
          JcContext.CurrentUser = user;
          JcContext.SetStatus("Bereit");
          RedrawMenu();

					string a = JcContext.ClientConfig("AppStyle", "Stil1");
					if (a.Length > 0)
						BelvaRia.Styles.JcAppStyleHandler.ChangeStyle(a);
       }
			}
      catch (Exception ex)
      {
        JcContext.MessageBoxOkWarning("Problem im Login()\n"+ex.Message);
      }

      return valid;
    }

    public virtual void Logout()
    {
      // The layout is saved before the user is cleared, while the user's settings key still
      // applies.
      SaveLayout(false);
      JcContext.CurrentUser = null;
    }

    /// <summary>
    /// Factory method of a new User. May be overridden to create a special user instance.
    /// </summary>
    /// <returns></returns>
    public virtual JcUser NewUser()
    {
      JcUser user = new JcUser();
      return user;			
    }

    protected virtual void RedrawMenu()
    {}

    protected virtual void OpenAboutForm()
    {
			System.Windows.Forms.Form NewForm = JcLib.NewForm( typeof(JcAboutForm), false );
			NewForm.Show();
    }

    protected override void InitializeJcForm ()
    {
      // The guard keeps the event subscriptions below from being added twice.
      if (!Initialised)
      {
        // These run while all four panels are still on the bar, so each lookup finds its panel.
        SetConnectionStatus();
        SetDataConnectionStatus();
        SetUserStatus();


        SetGeneralStatus("");

        if (JcContext.Connection != null)
          InitSystemConnection();

        // Overwrites any value set earlier; InitDataConnection may then switch it off again.
        ShowStatusPanelConnection2 = (JcContext.UseDataConnection || JcContext.UseDataDb);

        if (JcContext.UseDataDb||JcContext.UseDataConnection)
          InitDataConnection();

        // Subscribed only after Login has run from Load, so the first login updates the user panel
        // through SetUserStatus directly.
        if (DoLogin)
          JcContext.UserChanged +=new EventHandler(currentUser_Change);
        JcContext.StatusChanged +=new EventHandler(status_Change);
        Application.ThreadExit +=new EventHandler(Application_ThreadExit);
        base.InitializeJcForm();

        // Last step, so the panel set reflects the flags after the connection tests.
        SetStatusBarPanels();
      }
    }

    public override void SaveLayout ( bool saveDefault)
    {
			// Saving defaults writes to the "server" settings, otherwise to the user's.
			string saveType = saveDefault ? "server" : "user";

      // Only a normal window's size is stored, so maximized or minimized bounds never overwrite
      // it.
      if (WindowState == FormWindowState.Normal)
        SaveControlSize(this, saveType);

			if (JcContext.EditStyles)
				JcContext.SaveConfig(saveType, "AppStyle", BelvaRia.Styles.JcAppStyleHandler.AppStyleKey);

      base.SaveLayout(saveDefault);
    }
  
    private void Application_ThreadExit(object sender, EventArgs e)
    {
      try
      {
        // A null CurrentUser throws here and ends in the error box.
        if (JcContext.CurrentUser.UserId != 0)
          SaveLayout(false);
      }
      catch (Exception ex)
      {
        JcContext.MessageBoxOkError(JcContext.ErrorMessage("Fehler bei ThreadExit", ex));
      }
    }

    private void JcAppWindowBase_Load(object sender, System.EventArgs e)
    {
      // Skipped in the designer, where login and connection tests must not run.
      if (!DesignMode)
      {
        Login();
        InitializeJcForm();
        
        Text = JcContext.ApplicationCaption;
      }
    }
  }
}
