/*
 * A wizard base form with Back, Next and Cancel buttons and a status bar. Next and Back clear the
 * status text and move Step by one. The Step setter clamps the value to MinStep..MaxStep, records
 * the old value in PreviousStep, and raises StepChanged when the value changed. During
 * InitializeJcForm the form subscribes to its own StepChanged, so each change runs ConfigureView,
 * which by default shows or hides the buttons at the ends of the range. Subclasses set MinStep and
 * MaxStep and override ConfigureView to show the page for the current step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.CompilerServices;

namespace BelvaRia
{
	public class JcWizardForm : JcChildForm
	{
		protected System.Windows.Forms.Button buttonCancel;
		protected System.Windows.Forms.Button buttonPrevious;
		protected System.Windows.Forms.Button buttonNext;
		public System.Windows.Forms.StatusBar statusBar1;
		public System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Starting at -1 and -2 makes the first valid assignment count as a change. For example,
		/// with MaxStep 3, setting Step to 1 sets PreviousStep to -1 and raises the event.
		/// </summary>
		private int step = -1;
		private int previousStep = -2;
		private JcWizardStepEventHandler _callerHandler;
		private int minStep;
		private int maxStep;

		////////////////////////////////////////////////////////////////////////////
		// Constructor
		////////////////////////////////////////////////////////////////////////////


		public JcWizardForm()
		{
			InitializeComponent();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcWizardForm));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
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
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ImageIndex = 4;
			this.buttonCancel.ImageList = this.imageList1616;
			this.buttonCancel.Location = new System.Drawing.Point(260, 196);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 28);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonPrevious.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonPrevious.ImageIndex = 6;
			this.buttonPrevious.ImageList = this.imageList1616;
			this.buttonPrevious.Location = new System.Drawing.Point(52, 196);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(104, 28);
			this.buttonPrevious.TabIndex = 3;
			this.buttonPrevious.Text = "Zurück";
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonNext.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonNext.ImageIndex = 7;
			this.buttonNext.ImageList = this.imageList1616;
			this.buttonNext.Location = new System.Drawing.Point(156, 196);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(104, 28);
			this.buttonNext.TabIndex = 0;
			this.buttonNext.Text = "Weiter";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.statusBar1.Location = new System.Drawing.Point(0, 228);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						   this.statusBarPanel1});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(336, 22);
			this.statusBar1.TabIndex = 5;
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel1.Text = "statusBarPanel1";
			this.statusBarPanel1.Width = 320;
			// 
			// JcWizardForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 250);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonPrevious);
			this.Controls.Add(this.buttonNext);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JcWizardForm";
			this.Text = "JcWizardForm";
			this.Load += new System.EventHandler(this.JcWizardForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		////////////////////////////////////////////////////////////////////////////
		// StepChanged-Event
		////////////////////////////////////////////////////////////////////////////
		public event JcWizardStepEventHandler StepChanged
		{
			// Synchronized makes adding and removing handlers take a lock on the form instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_callerHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_callerHandler -= value;
			}
		}

		public virtual int Step
		{
			get {return step;}
			set
			{
				// MaxStep is applied first, so if MinStep is greater than MaxStep, MinStep wins.
				// With MaxStep 3, setting 5 stores 3.
				if (value > MaxStep) {value = MaxStep;}
				if (value < MinStep) {value = MinStep;}

				bool raiseEvent = false;
				if (value != step)
				{
					PreviousStep = step;
					raiseEvent = true;
				}
				step = value;
				// The event fires after the new value is stored, so handlers see the new Step and
				// can read PreviousStep; assigning the current value raises nothing.
				if (raiseEvent && _callerHandler != null)
				{
					_callerHandler(this, new JcWizardStepEventArgs(step));
				}
			}
		}

		public int PreviousStep
		{
			get {return previousStep;}
			set {previousStep = value;}
		}

		public bool StepsAscending
		{
			// Also true when the step did not change.
			get {return PreviousStep <= Step;}
		}
		public int MinStep
		{
			get {return minStep;}
			set {minStep = value;}
		}

		public int MaxStep
		{
			get {return maxStep;}
			set {maxStep = value;}
		}
		protected override void InitializeJcForm()
		{

			// The guard makes sure the form's own StepChanged handler is attached only once.
			if (!Initialised) 
			{
				base.InitializeJcForm();

				this.StepChanged += new BelvaRia.JcWizardStepEventHandler(this.JcWizardForm_StepChanged);

			}

		}


		////////////////////////////////////////////////////////////////////////////
		// Event Handlers
		////////////////////////////////////////////////////////////////////////////
		private void JcWizardForm_Load(object sender, System.EventArgs e)
		{
		}

		protected virtual void ConfigureView()
		{
			ConfigureButtons();
		}

		protected virtual void ConfigureButtons()
		{
			// At MinStep the Back button is hidden and at MaxStep the Next button is hidden; when
			// the two limits are equal, both buttons are hidden.
			buttonPrevious.Visible = (Step != MinStep);
			buttonNext.Visible = (Step != MaxStep);
		}



		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
            JcContext.SetStatus("");
			// At MaxStep the value is clamped back to the same step, so pressing Next raises no
			// event.
			Step = Step + 1;
		}

		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
            JcContext.SetStatus("");
			Step = Step - 1;
		}

		private void JcWizardForm_StepChanged(object sender, JcWizardStepEventArgs e)
		{
			ConfigureView();
		}
	}
}
