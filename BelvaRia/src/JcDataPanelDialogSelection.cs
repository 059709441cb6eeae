/*
 * A panel with a caption on the left and OK and Cancel buttons on the right, closing its parent
 * form on either click. Each click raises a cancellable event first; a subscriber that sets Cancel
 * keeps the form open. InitializeJcControl sets the caption text and lets the button area fill the
 * space beside the splitter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcDataPanelDialogSelection : JcDataPanel
	{
        public JcDataPanelDialogSelection()
        {
            this.InitializeComponent();
        }
        #region Designervariablen

        protected System.Windows.Forms.Panel panelMain;
        protected System.Windows.Forms.ImageList imageList1616;
        protected System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Splitter splitter1;
        protected C1.Win.C1Input.C1Label c1LabelCaption;
        protected System.Windows.Forms.Panel panelRight;
        protected System.Windows.Forms.Button buttonOK;
        protected System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.IContainer components;

		#endregion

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

		#region Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDataPanelDialogSelection));
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.imageList1616 = new System.Windows.Forms.ImageList(this.components);
            this.buttonCancel = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.c1LabelCaption = new C1.Win.C1Input.C1Label();
            this.panelMain.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1LabelCaption)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.splitter1);
            this.panelMain.Controls.Add(this.panelLeft);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(684, 44);
            this.panelMain.TabIndex = 0;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.buttonOK);
            this.panelRight.Controls.Add(this.buttonCancel);
            this.panelRight.Location = new System.Drawing.Point(168, 4);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(508, 36);
            this.panelRight.TabIndex = 6;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.ImageIndex = 0;
            this.buttonOK.ImageList = this.imageList1616;
            this.buttonOK.Location = new System.Drawing.Point(360, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 28);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // imageList1616
            // 
            this.imageList1616.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList1616.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
            this.imageList1616.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ImageIndex = 1;
            this.buttonCancel.ImageList = this.imageList1616;
            this.buttonCancel.Location = new System.Drawing.Point(432, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 28);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(156, 0);
            this.splitter1.MinExtra = 0;
            this.splitter1.MinSize = 0;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 44);
            this.splitter1.TabIndex = 5;
            this.splitter1.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.c1LabelCaption);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(156, 44);
            this.panelLeft.TabIndex = 4;
            // 
            // c1LabelCaption
            // 
            this.c1LabelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.c1LabelCaption.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.c1LabelCaption.Location = new System.Drawing.Point(4, 8);
            this.c1LabelCaption.Name = "c1LabelCaption";
            this.c1LabelCaption.Size = new System.Drawing.Size(152, 32);
            this.c1LabelCaption.TabIndex = 1;
            this.c1LabelCaption.Tag = null;
            this.c1LabelCaption.Value = "";
            // 
            // JcDataPanelDialogSelection
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "JcDataPanelDialogSelection";
            this.Size = new System.Drawing.Size(684, 44);
            this.panelMain.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1LabelCaption)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        public override void InitializeJcControl()
        {
            // Returns early when Initialised is already set, so repeated calls don't redo the
            // setup.
            if (this.Initialised)
                return;

            c1LabelCaption.Value = "Aktuelle Auswahl:";
            // At design time panelRight sits at a fixed position; docking it at runtime makes it
            // follow the panel's width.
            this.panelRight.Dock = DockStyle.Fill;

            base.InitializeJcControl();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            ClickCancel();
        }
        /// <summary>
        /// Handlers set e.Cancel to true to keep the parent form open.
        /// </summary>
        public virtual event CancelEventHandler CancelClicked;
		protected virtual void ClickCancel() 
		{		
		   // Does nothing when the panel is not placed on a form.
		   Form frmParent = JcLib.ParentForm(this);
		   if (frmParent != null)
		   {
               CancelEventArgs ceargs = new CancelEventArgs(false);
			   if (CancelClicked != null)
					CancelClicked(this, ceargs);
			   
			   if (!ceargs.Cancel)
			   {
				   // immer schliessen
				   frmParent.DialogResult = DialogResult.Cancel;
				   frmParent.Close();
			   }
			   else
			   {
				   // A button with a DialogResult sets the form's DialogResult before Click is
				   // raised, so resetting it to None is what keeps a modal dialog open.
				   frmParent.DialogResult = DialogResult.None;
			   }
		   }
		}

        private void buttonOK_Click(object sender, EventArgs e)
        {
            ClickOK();
        }
        public virtual event CancelEventHandler OKClicked;
		protected virtual void ClickOK() 
		{		
			Form frmParent = JcLib.ParentForm(this);
			if (frmParent != null)
			{
				CancelEventArgs ceargs = new CancelEventArgs(false);
				if (OKClicked != null)
					OKClicked(this, ceargs);
			
				if (!ceargs.Cancel)
				{
					// immer schliessen
					frmParent.DialogResult = DialogResult.OK;
					frmParent.Close();
				}
				else
				{
					// Same reset as for Cancel, keeping the dialog open after a vetoed OK.
					frmParent.DialogResult = DialogResult.None;
				}
			}
		}
    }
}
