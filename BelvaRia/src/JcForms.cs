/*
 * Keeps per-form layout (bounds, splitter positions, check states, captions, table sort orders and
 * a cache of miscellaneous values) in JcContext configuration under keys of the form
 * QualifiedName_ControlName[_State]_Property, where reads prefer the "user" domain and fall back
 * to "server". JcForm holds the key building, the load/save helpers and the four context-menu
 * commands. JcChildForm registers itself in JcContext.Forms and restores bounds and caption in
 * LoadLayout, running its one-time setup on the first call. It rebuilds the context menu on every
 * popup and saves the layout on close when AutoSaveSettings is set. JcDialogForm adds OK/Cancel
 * buttons and a fixed dialog border, so only its location is restored, and it closes on Escape.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Specialized;
using C1.Win.C1Command;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcForm.
	/// </summary>
	public class JcForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns the four commands below; JcChildForm adds its context menu to the same holder and
		/// attaches it to the form.
		/// </summary>
		protected C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		public C1.Win.C1Command.C1Command c1CommandClose;
		public C1.Win.C1Command.C1Command c1CommandResetForm;
		public C1.Win.C1Command.C1Command c1CommandSaveSettings;
		public C1.Win.C1Command.C1Command c1CommandSaveDefaults;
		protected System.Windows.Forms.ImageList imageList1616;
		protected System.Windows.Forms.ImageList imageList2424;
		private System.ComponentModel.IContainer components;

		// These properties control form behaviour
		private bool allowPrintview; // enable printpreview
		/// <summary>
		/// Defaults to false, and JcChildForm fills its context menu only when this is true, so the
		/// menu stays empty unless a form turns it on.
		/// </summary>
		private bool allowContextmenu; 
		// add context menu for this form. if set to false, create and add the contextmenu in the child form yourself
		private bool allowSaveSettings = true;
		// add buttons for form layout changes to context menu,
		private bool autoSaveSettings = true;
		private bool formDirty; // changed field or focus
		private bool autoUpdate = true;
		// activate standard mechanisms for record updating

		//Internal variables for form settings
		private string baseKey = "";
		/// <summary>
		/// Cache of setting key/value pairs filled by FormSetting and OnControlResize; nothing
		/// reaches configuration until SaveFormSettings, and ResetFormSettings replaces the whole
		/// collection.
		/// </summary>
		private NameValueCollection formSettings = new NameValueCollection();
		/// <summary>
		/// Guards InitializeJcForm so that one-time setup, including event subscriptions in
		/// overrides, is not repeated when LoadLayout is called again.
		/// </summary>
		private bool initialised;
		/// <summary>
		/// When false, OnControlResize records nothing.
		/// </summary>
		private bool rememberControlSizes = true;
		public JcForm()
		{
			InitializeComponent();
			// Wired here so every derived form runs JcForm_Closing, which also removes the style
			// subscription made just below.
			this.Closing += new CancelEventHandler(JcForm_Closing);
			// StyleLoaded is a static event, so the form stays referenced and keeps receiving
			// calls until JcForm_Closing removes the handler.
			if (!this.DesignMode && (JcContext.EditStyles)) // refresh style
			{
				BelvaRia.Styles.JcAppStyleHandler.StyleLoaded +=
					new EventHandler(JcAppStyleHandler_StyleLoaded);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        private void InitializeComponent()
        {
			// 
			// Initialise context menu commands
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcForm));
			this.c1CommandClose = new C1.Win.C1Command.C1Command();
			this.c1CommandResetForm = new C1.Win.C1Command.C1Command();
			this.c1CommandSaveSettings = new C1.Win.C1Command.C1Command();
			this.c1CommandSaveDefaults = new C1.Win.C1Command.C1Command();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.imageList1616 = new ImageList(this.components);
			this.imageList2424 = new ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// c1CommandClose
			// 
			this.c1CommandClose.Name = "c1CommandClose";
			this.c1CommandClose.Text = "Schliessen";
			this.c1CommandClose.Click += new C1.Win.C1Command.ClickEventHandler(c1CommandClose_Click);
			// 
			// c1CommandResetForm
			// 
			this.c1CommandResetForm.Name = "c1CommandResetForm";
			this.c1CommandResetForm.Text = "Formulareinstellungen zurücksetzen";
			this.c1CommandResetForm.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandResetForm_Click);
			// 
			// c1CommandSaveSettings
			// 
			this.c1CommandSaveSettings.Name = "c1CommandSaveSettings";
			this.c1CommandSaveSettings.Text = "Formulareinstellungen speichern";
			this.c1CommandSaveSettings.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveSettings_Click);
			// 
			// c1CommandSaveDefaults
			// 
			this.c1CommandSaveDefaults.Name = "c1CommandSaveDefaults";
			this.c1CommandSaveDefaults.Text = "Formulareinstellungen als Standard speichern";
			this.c1CommandSaveDefaults.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveDefaults_Click);
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1CommandClose);
			this.c1CommandHolder1.Commands.Add(this.c1CommandResetForm);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSaveSettings);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSaveDefaults);
			this.c1CommandHolder1.Owner = this;
			// 
			// imageList1616
			// 
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			this.imageList1616.TransparentColor = System.Drawing.Color.Magenta;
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
			this.imageList2424.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList2424.Images.SetKeyName(0, "");
			this.imageList2424.Images.SetKeyName(1, "");
			this.imageList2424.Images.SetKeyName(2, "");
			// 
			// JcForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "JcForm";
			this.Text = "JcForm";
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		//
		// Form Context menu
		//
		public bool AllowPrintview
		{
			get{	return allowPrintview;}
			set{	allowPrintview=value;}
		}
		
		public bool AllowContextmenu
		{
			get{	return allowContextmenu;}
			set{	allowContextmenu=value;}
		}

		public bool AllowSaveSettings
		{
			get{	return allowSaveSettings;}
			set{	allowSaveSettings=value;}
		}
		
		public bool AutoSaveSettings
		{
			get{	return autoSaveSettings;}
			set{	autoSaveSettings=value;}
		}

		public bool FormDirty
		{
			get{	return formDirty;}
			set{	formDirty=value;}
		}
		
		public bool AutoUpdate
		{
			get{	return autoUpdate;}
			set{	autoUpdate=value;}
		}
		
		protected virtual bool IsEditable()
		{
			// return true if this is an editable form
			return false;
		}
		public virtual bool Initialised
		{
			get{return this.initialised;}
			set{this.initialised=value;}
		}
		
		/// <summary>
		/// The base version only sets the flag; overrides do their setup inside their own guard and
		/// call base last, so the flag is set after the setup.
		/// </summary>
		protected virtual void InitializeJcForm()
		{
			//
			// Layout setting for JcForm
			//
			if (!this.Initialised)
			{
				this.Initialised=true;
			}
		}
		/// <summary>
		/// Failures are reported in a message box and not rethrown, so a style problem does not
		/// stop a form from loading.
		/// </summary>
		protected virtual void SetAppStyle()
		{
			try
			{
				this.BackColor=
					BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.FormBackColor;
				c1CommandHolder1.LookAndFeel=
					BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.CommandLookAndFeel;
			}
			catch(Exception x_)
			{
				// Can happen if called during drag and drop in design mode
				JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem in JcForm.SetAppStyle()",x_));
			}
		}
		public virtual void LoadLayout()
		{
			// Keep this method short as it will be called repeatedly at frequent intervals
			// to make the system respond to Style changes immediately
			SetAppStyle();
		}
		/// <summary>
		/// For defaults this first deletes the user-domain settings of all users under
		/// QualifiedName, so the server values that overrides write next apply to everyone.
		/// ResetLayout(true) skips the reload.
		/// </summary>
		public virtual void SaveLayout(bool saveDefault)
		{
            // Set window state to normal to store the normal dimensions
            if (saveDefault)
                this.ResetLayout(true);
		}
		/// <summary>
		/// The form returned by NewDialogForm is cast to JcForm, so anything else throws
		/// InvalidCastException. A null form gives Cancel without showing anything. SetDialogData
		/// runs only when the result is not Cancel, and its exceptions reach the caller.
		/// </summary>
		public DialogResult ShowDataDialog(string fieldKey)
		{
			JcForm dialogForm= (JcForm)NewDialogForm(fieldKey);
			DialogResult dr= DialogResult.Cancel;
			if (dialogForm!=null)
			{	
				dr=dialogForm.ShowDialog(this);
				if (dr!=DialogResult.Cancel)
				{
					try
					{
						SetDialogData(dialogForm,fieldKey);
					}
					catch
					{
						throw;
					}
				}
				dialogForm.Dispose();
			}
			return dr;
		}
		/// <summary>
		/// The default of null makes ShowDataDialog return Cancel.
		/// </summary>
		protected virtual Form NewDialogForm(string fieldKey)
		{
			return null;
		}
		protected virtual void SetDialogData(JcForm dialogForm, string fieldKey)
		{
			// store dialog return value in appropriate place
		}
		
		//
		// Form Layout methods
		//
		/// <summary>
		///  BaseKey will be used to qualify ControlName for settings
		/// to allow more than one instance of the same form with different layout and behaviour. 
		/// </summary>
		public virtual string BaseKey
		{
			get{	return baseKey;}
			set{	baseKey=value;}
		}

		/// <summary>
		/// QualifiedName returns BaseKey if it is defined or Name otherwise.
		/// QualifiedName+Separator will be prefixed to ControlName for settings.
		/// </summary>
		public string QualifiedName
		{
			get
			{

				string qualifiedName= BaseKey;
				if (qualifiedName!="") return qualifiedName;
				return this.Name;
			}
		}
		/// <summary>
		/// Non-empty parts get a leading underscore and are joined as control, state, property, not
		/// in parameter order. QualifiedName "Orders" with ("grid1","Height","Max") gives
		/// "Orders_grid1_Max_Height"; with an empty state it gives "Orders_grid1_Height".
		/// </summary>
		protected string QualifiedKey(string controlKey, string propertyKey, string stateKey)
		{
			if (controlKey!="") controlKey="_"+controlKey;
			if (propertyKey!="") propertyKey="_"+propertyKey;
			if (stateKey!="") stateKey="_"+stateKey;
			string qualifiedKey=QualifiedName+controlKey+stateKey+propertyKey;

			return qualifiedKey;
		}
		protected string QualifiedKey(string key)
		{
			return QualifiedKey(key,"","");
		}

		//
		//	App Customized or personalized settings obtained from appSettings.
		//
		public NameValueCollection FormSettings
		{
			// Collection of universal Form Settings
			get{	return formSettings;}
			set{	formSettings=value;}
		}
		/// <summary>
		/// On the first request the value is read from configuration (user, then server) and
		/// cached. Later calls return the cached value, and SaveFormSettings writes it back even if
		/// it was only read. A null result is stored as null, so the next call reads configuration
		/// again.
		/// </summary>
		public string FormSetting(string key, string defaultValue)
		{
			// Retrieve Form Setting from FormSettings collection
			string settingValue=defaultValue;
			NameValueCollection settings=FormSettings;
			if (settings[key]==null)
			{
				settingValue=UserOrServerConfig(key,defaultValue);
				settings.Add(key,settingValue);
			}
			else{ settingValue=settings[key];}
			return settingValue;
		}
		/// <summary>
		/// Writes every cached entry under its key exactly as cached, with no further
		/// qualification, into the "server" domain for defaults and "user" otherwise.
		/// </summary>
		public void SaveFormSettings(bool saveDefaults)
		{
			NameValueCollection settings = FormSettings;
			string domain= (saveDefaults)?"server":"user";

			// Loop through FormSettings and save the values.
			string[] keys= settings.AllKeys;

			foreach(string key in keys)
			{
				string settingValue = settings[key];
				JcContext.SaveConfig(domain, key, settingValue);
			}
		}
		public void ResetFormSettings()
		{
			// Only drops cached values; nothing is deleted from configuration.
			FormSettings=new NameValueCollection();
		}
		public void SaveSetting(string key,string settingValue)
		{
			// In normal case Forms should be saved for individual users
			// to preserve global personalization for Administrators
			// and to avoid massive personalization for Clients
            bool saveDefaults = false;
			
			SaveSetting(key,settingValue,saveDefaults);
		}
		/// <summary>
		/// The key is prefixed with QualifiedName, so "Filter" on form "Orders" is stored as
		/// "Orders_Filter".
		/// </summary>
		public void SaveSetting(string key,string settingValue,bool saveDefaults)
		{
			key=QualifiedKey(key);
			string domain=(saveDefaults)?"server":"user";
			JcContext.SaveConfig(domain, key, settingValue);
		}
		/// <summary>
		/// An empty user value counts as missing, so it can never hide a server value.
		/// </summary>
		protected string UserOrServerConfig(string key, string defaultValue)
		{
			// Get setting for user if it exists, else default setting
			string settingValue= JcContext.Config("user",key,null);
			if (settingValue==null || settingValue=="")
			{
				settingValue=JcContext.Config("server",key,defaultValue);
			}
			return settingValue;
		}

		public void ResetLayout()
		{
			// delete users personal layout settings from database
			bool allUsers=false;
			ResetLayout(allUsers);
			return;
		}
		/// <summary>
		/// Deletes user-domain settings stored under QualifiedName, for the current user or all
		/// users. Only for the current user does it clear the cached user config and FormSettings
		/// and reload the layout, so the form shows the server defaults at once.
		/// </summary>
		public void ResetLayout(bool allUsers)
		{
			// delete layout settings from database
			JcContext.DeleteSettings("user",this.QualifiedName,allUsers);
			// reset form settings
			if (!allUsers)
			{
				JcContext.ResetUserConfig();
				ResetFormSettings();
				LoadLayout();
			}
		}
		/// <summary>
		/// Only updates FormSettings. For example a 240-pixel-high panel1 in state "Max" on form
		/// "Orders" stores "Orders_panel1_Max_Height" = "240", which is persisted when
		/// SaveFormSettings runs. Objects that are not Controls are ignored.
		/// </summary>
		public virtual void OnControlResize(object ctlObject, string stateKey, 
			bool rememberHeight, bool rememberWidth)
		{
			// Check if control dimensions have to be stored
			// this event is called by application resize events
			if (RememberControlSizes && ctlObject is Control )
			{
				Control ctl= (Control)ctlObject;
				try
				{
					string key="";
					// add to FormSettings
					if (rememberHeight)
					{
						int height= ctl.Height;
						// AppSettingKeyHeight is QualifiedKey for Height
						key=QualifiedKey(ctl.Name,"Height",stateKey);
						if (FormSettings[key]==null)
						{
							FormSettings.Add(key,height.ToString());
						}
						else 
						{
							FormSettings[key]=height.ToString();
						}
					}
					if (rememberWidth)
					{
						int width= ctl.Width;
						key=QualifiedKey(ctl.Name,"Width",stateKey);
						if (FormSettings[key]==null)
						{
							FormSettings.Add(key,width.ToString());
						}
						else 
						{
							FormSettings[key]=width.ToString();
						}
					}
				}
				catch(Exception x_)
				{
					JcContext.MessageBoxOkError("Problem beim Behandeln der Höhe/Breite des Controls " + ctl.Name
						+" \n" + x_.Message);
				}
			}
		}
		/// <summary>
		/// Load and Save positions and sizes of controls
		/// </summary>

		public void LoadControlSize(Control ctl)
		{
			// Called in AfterLoad
			LoadControlSize(ctl,"user");
		}
		public void LoadControlSize(Control ctl,bool sizeOnly)
		{
			// Called in AfterLoad
			LoadControlSize(ctl,"user",sizeOnly);
		}
		public void LoadControlSize(Control ctl, string domain)
		{
			LoadControlSize(ctl,domain,false);
		}
		/// <summary>
		/// The user value is read only for domain "user", and unlike UserOrServerConfig only null
		/// counts as missing there. Otherwise the server value is read, with the control's current
		/// geometry as default. sizeOnly shapes only that default; the number of fields in the
		/// stored value decides what SetSize changes. An empty value applies nothing.
		/// </summary>
		public void LoadControlSize(Control ctl, string domain, bool sizeOnly)
		{
			
			string setting = null;
			if (domain=="user")
			{
				setting=JcContext.Config(domain,this.QualifiedName + "_" + ctl.Name + "_Size", null);
			}
			if (setting==null)
			{
				setting = SizeString(ctl,sizeOnly);
				setting=JcContext.Config("server",this.QualifiedName + "_" + ctl.Name + "_Size", setting);
			}
			if (setting!="")
			{
				SetSize(ctl,setting);
			}
	}
		public void LoadControlLocation(Control ctl)
		{
			// Called in AfterLoad
			LoadControlLocation(ctl,"user");
		}
		/// <summary>
		/// The user domain uses UserOrServerConfig with a null default, so nothing moves when
		/// neither domain has a value. Other domains read the server value, with the current
		/// location as default.
		/// </summary>
		public void LoadControlLocation(Control ctl, string domain)
		{
			string setting=null;
			string locKey=QualifiedKey(ctl.Name,"Location","");
			if (domain=="user")
			{
				setting=UserOrServerConfig(locKey,null);
			}
			else
			{
				setting =LocationString(ctl);
				setting=JcContext.Config("server",locKey, setting);
			}
			if (setting!=null)
			{
				SetLocation(ctl,setting);
			}
		}
		/// <summary>
		/// Left 10, Top 20, Width 300, Height 200 gives "10,20,300,200", or "300,200" with
		/// sizeOnly.
		/// </summary>
		protected string SizeString(Control ctl,bool sizeOnly)
		{
			string ss="";
			if (!sizeOnly)
				ss=System.Convert.ToString(ctl.Left) + "," + System.Convert.ToString(ctl.Top) + ",";
			ss += System.Convert.ToString(ctl.Width) + "," + System.Convert.ToString(ctl.Height);
			return ss;
		}
		protected string LocationString(Control ctl)
		{
			string ss = System.Convert.ToString(ctl.Left) + "," + System.Convert.ToString(ctl.Top);
			return ss;
		}
		/// <summary>
		/// Four fields set position and size, two fields set only width and height, and any other
		/// count is ignored. A non-numeric field throws FormatException from Convert.ToInt32.
		/// </summary>
		protected void SetSize(Control ctl,string sizeString)
		{
			string[] widths=sizeString.Split(",".ToCharArray());
			if (widths.Length==4)
			{
				ctl.Left=System.Convert.ToInt32(widths[0]);
				ctl.Top=System.Convert.ToInt32(widths[1]);
				ctl.Width=System.Convert.ToInt32(widths[2]);
				ctl.Height=System.Convert.ToInt32(widths[3]);
			}
			else if (widths.Length==2)
			{
				ctl.Width=System.Convert.ToInt32(widths[0]);
				ctl.Height=System.Convert.ToInt32(widths[1]);
			}
		}
		/// <summary>
		/// Applied only when exactly two fields are present, for example "10,20" gives Left 10 and
		/// Top 20.
		/// </summary>
		protected void SetLocation(Control ctl,string locationString)
		{
			string[] widths=locationString.Split(",".ToCharArray());
			if (widths.Length==2)
			{
				ctl.Left=System.Convert.ToInt32(widths[0]);
				ctl.Top=System.Convert.ToInt32(widths[1]);
			}
		}
		public void SaveControlSize(Control ctl)
		{
			// called in AfterSave, domain=server for AdminForms, user for clients
			SaveControlSize(ctl,"user",false);
		}
		public void SaveControlSize(Control ctl, string domain)
		{
			SaveControlSize(ctl,domain,false);
		}
		public void SaveControlSize(Control ctl,bool sizeOnly)
		{
			// called in AfterSave, domain=server for AdminForms, user for clients
			SaveControlSize(ctl,"user",sizeOnly);
		}
		/// <summary>
		/// Stored under QualifiedName_ControlName_Size, the key LoadControlSize reads.
		/// </summary>
		public void SaveControlSize(Control ctl, string domain, bool sizeOnly)
		{
			string setting = SizeString(ctl,sizeOnly);

			JcContext.SaveConfig(domain,this.QualifiedName + "_" + ctl.Name + "_Size",setting);
		}
		public void SaveControlLocation(Control ctl)
		{
			// called in AfterSave, domain=server for AdminForms, user for clients
			SaveControlLocation(ctl,"user");
		}
		public void SaveControlLocation(Control ctl, string domain)
		{
			string setting = LocationString(ctl);

			JcContext.SaveConfig(domain,this.QualifiedName + "_" + ctl.Name + "_Location",setting);
		}
		public void LoadSplitPosition(Splitter ctl)
		{
			LoadSplitPosition(ctl,"user");
		}
		/// <summary>
		/// The current position is the default, a stored value of zero or less is ignored, and the
		/// 3D border is set in every case.
		/// </summary>
		public void LoadSplitPosition(Splitter ctl, string domain)
		{
			int splitPos =
				System.Convert.ToInt32(JcContext.Config(domain,this.QualifiedName + "_" + ctl.Name + "_SplitPosition",ctl.SplitPosition.ToString()));
			if (splitPos>0)
				ctl.SplitPosition=splitPos;
			ctl.BorderStyle=BorderStyle.Fixed3D;
		}
		public void SaveSplitPosition(Splitter ctl)
		{
			// called in AfterSave, domain=server for AdminForms, user for clients
			SaveSplitPosition(ctl,"user");
		}
		public void SaveSplitPosition(Splitter ctl, string domain)	
		{
			JcContext.SaveConfig(domain,this.QualifiedName + "_" + ctl.Name + "_SplitPosition",ctl.SplitPosition.ToString());
		}
		/// <summary>
		/// Makes the splitter 3 pixels thick across its shorter side; a splitter 100 high and 8
		/// wide becomes 3 wide. MinSize and MinExtra are set to the same 3.
		/// </summary>
		public void LoadSplitterLayout(Splitter spl)
		{
			// Thin splitter, oriented by its longer side
			int splitterSize=3;
			spl.MinExtra=splitterSize;
			spl.MinSize=splitterSize;
			if (spl.Height>spl.Width)
				spl.Width=splitterSize;
			else
				spl.Height=splitterSize;
		}
		private void c1CommandClose_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
			this.Close();
        }
		
		private void c1CommandResetForm_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
			this.ResetLayout();
		}

		private void c1CommandSaveSettings_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
			this.SaveLayout(false);
		}

		private void c1CommandSaveDefaults_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
			this.SaveLayout(true);
		}

		/// <summary>
		/// Errors are only shown as a warning; e.Cancel is never set, so closing always goes ahead.
		/// Focusing the first control before closing is meant to avoid a focus exception.
		/// </summary>
		protected virtual void JcForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Restore status bar to emty only if last dialog is closed
				if (!this.Modal)
				{
					JcContext.SetStatus(" ");
				}

				// In Overridden procedures first save form text and control sizes
				// then call base to dispose form
				if (!this.DesignMode && (JcContext.EditStyles)) // refresh style
				{
					BelvaRia.Styles.JcAppStyleHandler.StyleLoaded -=
						new EventHandler(JcAppStyleHandler_StyleLoaded);
				}

				// avoid Notfocused exception
				if (this.Controls.Count>0)
				{
					this.Controls[0].Focus();
				}
				
			}
			catch(Exception x_)
			{
				JcContext.MessageBoxOkWarning(JcContext.ErrorMessage(x_));
			}
		}

		/// <summary>
		/// Hidden forms keep the old style until LoadLayout calls SetAppStyle again.
		/// </summary>
		private void JcAppStyleHandler_StyleLoaded(object sender, EventArgs e)
		{
			// refresh style
			if (this.Visible) // refresh style only for visible forms
			{
				SetAppStyle();
			}
		}
		public void LoadCheckBoxStatus(CheckBox ctl)
		{
			this.LoadCheckBoxStatus(ctl,"user");
		}
		/// <summary>
		/// The current Checked state is the default, and the stored text is parsed by
		/// Convert.ToBoolean ("True"/"False").
		/// </summary>
		public void LoadCheckBoxStatus(CheckBox ctl, string domain)
		{
			bool checkStatus =
				Convert.ToBoolean(JcContext.Config(domain,this.QualifiedName + "_" + ctl.Name + "_Checked",ctl.Checked.ToString()));
			ctl.Checked=checkStatus;
		}
		public void SaveCheckBoxStatus(CheckBox ctl)
		{
			this.SaveCheckBoxStatus(ctl,"user");
		}
		public void SaveCheckBoxStatus(CheckBox ctl, string domain)
		{
			bool checkStatus = ctl.Checked;
			JcContext.SaveConfig(domain,this.QualifiedName + "_" + ctl.Name + "_Checked",checkStatus.ToString());
		}
		protected bool RememberControlSizes
		{
			get{return rememberControlSizes;}
			set{rememberControlSizes=value;}
		}
		
		public virtual void LoadControlText(Control ctl)
		{
			LoadControlText(ctl,"server");
		}
		/// <summary>
		/// The current Text is the default when nothing is stored.
		/// </summary>
		public virtual void LoadControlText(Control ctl, string domain)
		{
			string ctlText =
				JcContext.Config(domain,this.QualifiedName + "_" + ctl.Name + "_Text",ctl.Text);
			ctl.Text = ctlText;
		}
		public virtual void SaveControlText(Control ctl)
		{
			this.SaveControlText(ctl,"user");
		}
		public virtual void SaveControlText(Control ctl, string domain)
		{
			string ctlText = ctl.Text;
			JcContext.SaveConfig(domain,this.QualifiedName + "_" + ctl.Name + "_Text",ctlText);
		}

	}
	/// <summary>
	/// Summary description for JcChildForm.
	/// </summary>
	public class JcChildForm : JcForm
	{
		/// <summary>
		/// Attached to the form through the command holder; its links are cleared and rebuilt on
		/// every popup.
		/// </summary>
		public C1.Win.C1Command.C1ContextMenu c1ContextMenuForm;
		public C1.Win.C1Command.C1CommandLink c1CommandLinkSaveSettings;
		public C1.Win.C1Command.C1CommandLink c1CommandLinkResetForm;
		public C1.Win.C1Command.C1CommandLink c1CommandLinkSaveDefaults;
		public C1.Win.C1Command.C1CommandLink c1CommandLinkClose;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Read only in InitializeJcForm, so changing it after the first LoadLayout has no effect.
		/// </summary>
		private bool closeOnEscape;
		/// <summary>
		/// When FormText is non-empty it wins over any stored caption; this flag decides whether a
		/// stored caption is read otherwise.
		/// </summary>
		private bool loadFormText=true;
		private string formText="";

		public JcChildForm()
		{
			InitializeComponent();
			// Removed again in OnClosed.
			JcContext.Forms.Add(this);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
        {
			// 
			// Load form resources
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcChildForm));
			this.c1ContextMenuForm = new C1.Win.C1Command.C1ContextMenu();
			this.c1CommandLinkSaveSettings = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandLinkResetForm = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandLinkSaveDefaults = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandLinkClose = new C1.Win.C1Command.C1CommandLink();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuForm);
			// 
			// imageList1616
			// 
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			// 
			// c1ContextMenuForm
			// 
			this.c1ContextMenuForm.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
																								   this.c1CommandLinkSaveSettings,
																									
																								   this.c1CommandLinkResetForm,
																									
																								   this.c1CommandLinkSaveDefaults,
																									
																								   this.c1CommandLinkClose});
			this.c1ContextMenuForm.Name = "c1ContextMenuForm";
			// 
			// c1CommandLinkSaveSettings
			// 
			this.c1CommandLinkSaveSettings.Command = this.c1CommandSaveSettings;
			// 
			// c1CommandLinkResetForm
			// 
			this.c1CommandLinkResetForm.Command = this.c1CommandResetForm;
			// 
			// c1CommandLinkSaveDefaults
			// 
			this.c1CommandLinkSaveDefaults.Command = this.c1CommandSaveDefaults;
			// 
			// c1CommandLinkClose
			// 
			this.c1CommandLinkClose.Command = this.c1CommandClose;
			// 
			// JcChildForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "JcChildForm";
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
		}
		#endregion

		public bool LoadFormText
		{
			get{return loadFormText;}
			set{loadFormText=value;}
		}
		public virtual string FormText
		{
			get
			{
				return formText;
			}
			set
			{
				formText=value;
			}
		}

		/// <summary>
		/// Sizable forms restore full bounds from the _Size key, and other border styles restore
		/// only their location. The caption comes from FormText or from stored text. The one-time
		/// InitializeJcForm runs last, so the first LoadLayout call also performs setup.
		/// </summary>
		public override void LoadLayout()
		{
			// Load form text and control sizes

			this.SetAppStyle();

			FormBorderStyle formBorderStyle =this.FormBorderStyle;


			if (formBorderStyle==FormBorderStyle.Sizable) 
			{
				this.LoadControlSize(this);
			} 
			else
			{
				this.LoadControlLocation(this);
			}	

			if (FormText!="")
			{
				this.Text=FormText;
			}
			else if (LoadFormText)
			{
				this.LoadControlText(this);
			}
			if (!this.Initialised)
				this.InitializeJcForm();
		}
		/// <summary>
		/// Base runs first so that, for defaults, the users' values are cleared before the server
		/// values are written. Bounds are saved only in Normal window state, so maximized or
		/// minimized sizes are never stored. FormSettings goes to the same domain.
		/// </summary>
		public override void SaveLayout(bool saveDefault)
		{
			base.SaveLayout(saveDefault);
            string domain = (saveDefault) ? "server" : "user";
			// domain = user means LayoutSetting will be stored for current user only.

            // Store window dimensions for normal window state.
			if (this.WindowState==System.Windows.Forms.FormWindowState.Normal)
			{
				FormBorderStyle formBorderStyle =this.FormBorderStyle;

				if (formBorderStyle==FormBorderStyle.Sizable)
				{
					this.SaveControlSize(this,domain);
				}
				else
				{
					this.SaveControlLocation(this,domain);
				}
			}

			this.SaveFormSettings(saveDefault);
		}
		/// <summary>
		/// With AutoSaveSettings only Reset is offered, because changes are saved on close;
		/// otherwise Save and Reset are both added. Save Defaults appears only for users with the
		/// "sysadmins" privilege. The menu is cleared before this runs, so it holds links only if
		/// an override added them first.
		/// </summary>
		protected virtual void InsertContextMenu(C1CommandMenu mnu)
		{
			// This is the standard menu of each JcClientForm that can be
			// extended in the child form with new command items
			bool all=(mnu.CommandLinks.Count>0);
			
			// Insert link to save layout or reset form to context menu
			if (this.AllowSaveSettings)
			{
				if (!AutoSaveSettings)
				{
					// Users will have to save any changes made to form settings
						JcLib.InsertMenuCommand(mnu,this.c1CommandSaveSettings,all);
						JcLib.InsertMenuCommand(mnu,this.c1CommandResetForm,false);
				}
				else
				{
					JcLib.InsertMenuCommand(mnu,this.c1CommandResetForm,all);
				}
			}
			
			// Show admin options for user in Role Sysadmin only. Other admins will have
			// to set layout locally for each individual user
			if (JcContext.CurrentUser.HasPrivilege("sysadmins"))
			{
				all=(mnu.CommandLinks.Count==0);
				// Store form settings as Application Default
				JcLib.InsertMenuCommand(mnu,this.c1CommandSaveDefaults,all);
			}
		}
		
		//
		// Form Layout methods
		//
		protected virtual bool CloseOnEscape
		{
			get{	return closeOnEscape;}
			set{closeOnEscape=value;}
		}
		
		/// <summary>
		/// The whole body sits inside the guard, so the Popup and KeyPress handlers are subscribed
		/// only once. The icon is taken from the MDI parent, or from the application form when
		/// there is no parent.
		/// </summary>
		protected override void InitializeJcForm()
		{
			// Layout setting for JcClientForm
			if (!this.Initialised)
			{
				// use MdiParent to suppress System menu
				if (this.MdiParent!=null)
				{
					// Bug fix for Mono : Icon will be null if MdiParent was not set to AppBodyForm
					if (this.MdiParent.Icon!=null)
						this.Icon=this.MdiParent.Icon;
				}
                // Use application form icon for dialogs without MdiParent
                else if (JcContext.ApplicationForm != null)
                    this.Icon = JcContext.ApplicationForm.Icon;

				// Set up ContextMenu for form
				this.c1ContextMenuForm.Popup += new EventHandler(c1ContextMenuForm_Popup);

				
				// Close child forms (dialogs) on Escape, if appropriate
				if (this.CloseOnEscape)
				{
					this.KeyPreview=true;
					this.KeyPress +=
						new System.Windows.Forms.KeyPressEventHandler(this.JcChildForm_KeyPress);
				}
				base.InitializeJcForm();
			}
		}
		private void JcChildForm_KeyPress(object sender, 
			System.Windows.Forms.KeyPressEventArgs e)
		{
			// KeyChar 27 is Escape; KeyPreview, set during init, lets the form see it before the
			// focused control does.
			if (e.KeyChar==27) this.Close();
		}
		/// <summary>
		/// Clearing before rebuilding keeps commands from piling up across popups and lets
		/// privilege and settings changes show on the next popup.
		/// </summary>
		private void c1ContextMenuForm_Popup(object sender, System.EventArgs e)
		{
			// Clear previous links
			C1CommandMenu cmd= c1ContextMenuForm;
			cmd.CommandLinks.Clear();
			if (this.AllowContextmenu)
			{
				this.InsertContextMenu(cmd);
			}

		}
		//
		// Layout methods for datagrids
		// 
		protected virtual string DataTableKey(DataTable dt)
		{
			// Make up unique key for datatables. Make sure not to exceed
			// 100 chars limit of table column
			return dt.DataSet.DataSetName+"_"+dt.TableName;
		}
		/// <summary>
		/// For table "Orders" in data set "dsMain" on form "Main", the key is
		/// "Main_dsMain_Orders_OrderByFields". An empty result clears the view's sort.
		/// </summary>
		protected virtual void SetOrderByFields(DataTable dt)
		{
			string key= QualifiedKey(DataTableKey(dt),"OrderByFields","");
			// Lookup app setting
			string sortOrder = UserOrServerConfig(key,"");
			dt.DefaultView.Sort=sortOrder;
		}
		/// <summary>
		/// After the user value is removed, SetOrderByFields rereads and applies whatever server
		/// value exists.
		/// </summary>
		public virtual void ResetOrderByFields(DataTable dt)
		{
			string key= QualifiedKey(DataTableKey(dt),"OrderByFields","");
			JcContext.ResetConfigValue(key,"user");
			// reload default setting
			SetOrderByFields(dt);
		}
		public virtual void SaveOrderByFields(DataTable dt)
		{
			this.SaveOrderByFields(dt,"user");
		}
		/// <summary>
		/// Any domain other than "user" is written to server configuration.
		/// </summary>
		public virtual void SaveOrderByFields(DataTable dt, string domain)
		{
			string key= QualifiedKey(DataTableKey(dt),"OrderByFields","");
			string sortOrder = dt.DefaultView.Sort;
			if (domain=="user")
				JcContext.SaveUserConfig(key,sortOrder);
			else
				JcContext.SaveServerConfig(key,sortOrder);
		}

		/// <summary>
		/// Saves to the user domain only, after the base close handling, and then drops the form
		/// from the open-forms list.
		/// </summary>
		protected override void OnClosed(System.EventArgs e)
		{
			base.OnClosed(e);
			// Store the position and size of the AppModule form for next session
			if (this.AutoSaveSettings)
			{
				this.SaveLayout(false);
			}
			// Remove from collection of open forms
			JcContext.Forms.Remove(this);
		}

	}
	/// <summary>
	/// Summary description for JcDialogForm.
	/// </summary>
	public class JcDialogForm : JcChildForm
	{
		/// <summary>
		/// Anchored bottom-right so they follow the corner if the dialog is resized.
		/// </summary>
		public System.Windows.Forms.Button buttonOK;
		public System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public JcDialogForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Set in the constructor so it is already true when InitializeJcForm runs on the first
			// LoadLayout.
			this.CloseOnEscape=true;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDialogForm));
			this.components = new System.ComponentModel.Container();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList1616
			// 
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.ImageIndex = 3;
			this.buttonOK.ImageList = this.imageList1616;
			this.buttonOK.Location = new System.Drawing.Point(184, 168);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 28);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ImageIndex = 4;
			this.buttonCancel.ImageList = this.imageList1616;
			this.buttonCancel.Location = new System.Drawing.Point(256, 168);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 28);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// JcDialogForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 200);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JcDialogForm";
			this.Text = "JcDialogForm";
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.Load += new System.EventHandler(this.JcDialogForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
		
		protected override void InitializeJcForm()
		{
			//
			// Layout setting for JcDialogForm
			//
			if (!this.Initialised)
			{
				base.InitializeJcForm();
			}
		}
		/// <summary>
		/// Only Cancel gets a tooltip.
		/// </summary>
		private void JcDialogForm_Load(object sender, System.EventArgs e)
		{
			ToolTip cancelToolTip = new System.Windows.Forms.ToolTip(this.components);
			cancelToolTip.SetToolTip(this.buttonCancel,"Abbrechen");
		}

		/// <summary>
		/// Because buttonOK has DialogResult OK, a modal dialog closes with OK after this handler;
		/// an override of OnButtonOkClicked can set DialogResult back to None to keep it open.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.OnButtonOkClicked(sender,e);
		}
		protected virtual void OnButtonOkClicked(object sender, System.EventArgs e)
		{
		}
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.OnButtonCancelClicked(sender,e);
		}
		/// <summary>
		/// In a modal dialog the button has already set DialogResult to Cancel, so Close ends the
		/// dialog with Cancel.
		/// </summary>
		protected virtual void OnButtonCancelClicked(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
