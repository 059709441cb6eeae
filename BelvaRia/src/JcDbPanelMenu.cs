/*
 * A data panel with a toolbar docked on top and a bordered main panel whose inner data panel holds
 * the content; construction turns on both copy and both paste flags. SetAppStyle passes styling
 * from the base class to the toolbar and the main panel border, and shows a warning box instead of
 * throwing. ToggleFilter swaps visibility between the filter control and the data panel and
 * rebuilds the toolbar buttons. When leaving edit mode it also reloads the data, unless a
 * before-filter handler cancels.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1Input;
using BelvaRia.Styles;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDbPanelMenu.
	/// </summary>

	public class JcDbPanelMenu : JcDbPanel 
	{
		public System.Windows.Forms.Panel panelMain;
		public C1.Win.C1Command.C1ToolBar c1ToolBar1;
		public System.Windows.Forms.Panel panelData;
		private System.ComponentModel.IContainer components;

		public JcDbPanelMenu() : base()
		{
			InitializeComponent();
			
			AllowCopy = true;
			AllowPaste = true;
			AllowCopy2 = true;
			AllowPaste2 = true;
			
		}

		protected override void Dispose( bool disposing )
		{ 
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelData = new System.Windows.Forms.Panel();
			this.c1ToolBar1 = new C1.Win.C1Command.C1ToolBar();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelMain.Controls.Add(this.panelData);
			this.panelMain.Location = new System.Drawing.Point(0, 24);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(468, 332);
			this.panelMain.TabIndex = 0;
			// 
			// panelData
			// 
			this.panelData.Location = new System.Drawing.Point(12, 12);
			this.panelData.Name = "panelData";
			this.panelData.Size = new System.Drawing.Size(416, 288);
			this.panelData.TabIndex = 1;
			// 
			// c1ToolBar1
			// 
			this.c1ToolBar1.CommandHolder = null;
			this.c1ToolBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.c1ToolBar1.Location = new System.Drawing.Point(0, 0);
			this.c1ToolBar1.Movable = false;
			this.c1ToolBar1.Name = "c1ToolBar1";
			this.c1ToolBar1.Size = new System.Drawing.Size(469, 24);
			this.c1ToolBar1.Text = "c1ToolBar1";
			// 
			// JcDbPanelMenu
			// 
			this.Controls.Add(this.c1ToolBar1);
			this.Controls.Add(this.panelMain);
			this.Name = "JcDbPanelMenu";
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		protected override void SetAppStyle()
		{
			try
			{
				base.SetAppStyle ();
				JcAppStyleHandler.CurrentStyle.SetAppStyle(this.c1ToolBar1);
				this.panelMain.BorderStyle = JcAppStyleHandler.CurrentStyle.PanelBorderStyle;
			}
			catch(Exception ex)
			{
				JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("Problem in JcDbPanelMenu.SetAppStyle().",ex));
			}
		}

		public override void InitializeJcControl()
		{
			if (!Initialised)
			{
				// Fill docking is applied at initialisation rather than in the designer layout.
				// The Initialised check keeps this and the base call to the first run.
				this.panelData.Dock = System.Windows.Forms.DockStyle.Fill;
				base.InitializeJcControl();
			}
		}

		public virtual string Caption { get {return "";} set{} } 

		public virtual string Explanation { get {return "";} set{} } 

		protected override void ToggleFilter(bool editMode)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs(false);
			if (this.SourceFilterControl != null)
                {
                    // On leaving edit mode, focus moves to the first filter field before
                    // OnBeforeFilterApplied runs. A cancel there also skips the base toggle below.
                    if (!editMode)
                    {
                        if (this.SourceFilterControl.Controls.Count > 0)
                        {
                            this.SourceFilterControl.Controls[0].Focus();
                        }
                        this.OnBeforeFilterApplied(cea);
                    }
                if (!cea.Cancel)
                {
                    this.SuspendLayout();
                    this.SourceFilterControl.Visible = editMode;
                    this.panelData.Visible = !editMode;
                    this.InsertToolBarButtons();
                    if (!editMode)
                    {
                        this.LoadData();
                    }
                    this.ResumeLayout();
                }
                }                   
			// Without a filter control, cea is never cancelled, so the base toggle still runs.
			if (!cea.Cancel)
			{
                base.ToggleFilter(editMode);
			}
		}

        public override void InsertToolBarButtons()
        {
            // Clearing first stops repeated calls from adding the same command links again.
            this.c1ToolBar1.CommandLinks.Clear();
            InsertToolBarButtons(c1ToolBar1);
        }


	}

}
