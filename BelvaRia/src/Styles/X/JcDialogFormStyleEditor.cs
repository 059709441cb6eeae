/*
 * A style editor form. It shows JcAppStyleHandler.CurrentStyle in a property grid and lists the
 * JcAppStyleEnum names in a combo box, where choosing one calls ChangeStyle. Grid edits call
 * NotifyStyleLoaded. For Color properties a button opens a ColorDialog and writes the chosen value
 * by reflection. The save and reload buttons call the handler's SaveStyle and LoadStyle and show
 * any error message, including the first inner exception's.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;


namespace BelvaRia.Styles.X
{
	/// <summary>
	/// Für die Pflege der Designeinstellungen (Styles).
	/// </summary>
	public class JcDialogFormStyleEditor : JcSizeableDialogFormHeader
	{
		private System.Windows.Forms.Button buttonEditColor;
		private System.Windows.Forms.Button buttonShowCode;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.ComponentModel.IContainer components;
        private Label label1;
		private Button buttonSaveStyle;
		private Button buttonLoadStyle;

		/// <summary>
		/// Set to false while the grid refreshes after a color-dialog edit, so PropertyValueChanged
		/// does not notify then; that path notifies itself only when the color changed.
		/// </summary>
		private bool notifyPropChange=true;


		public JcDialogFormStyleEditor()
		{
			InitializeComponent();
		}

		protected override void InitializeJcForm()
		{
			if (!this.Initialised)
			{
				base.InitializeJcForm();
				this.FormText = "Style Editor";

				this.buttonEditColor.Visible = false;
				// Handlers are attached inside the Initialised guard, so each is added once.
				this.buttonEditColor.Click += new EventHandler(this.buttonEditColor_Click);
				this.propertyGrid1.SelectedObject = JcAppStyleHandler.CurrentStyle;
				this.propertyGrid1.SelectedGridItemChanged += 
					new SelectedGridItemChangedEventHandler(this.propertyGrid1_SelectedGridItemChanged);
				this.propertyGrid1.PropertyValueChanged += 
					new PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);

				// Clearing removes the designer's fixed list, so the choices always follow the
				// JcAppStyleEnum names.
				comboBox1.Items.Clear();
				string[] samples = Enum.GetNames(typeof (JcAppStyleEnum));
				foreach (string s in samples)
				{
					comboBox1.Items.Add(s);				
				}
				string strSel = JcAppStyleHandler.AppStyleKey;
				// The selection is set before SelectedIndexChanged is subscribed, so showing the
				// current style does not call ChangeStyle.
				this.comboBox1.SelectedItem = strSel;
				this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);

				// The code view button is shown only to sysadmin users.
				this.buttonShowCode.Visible = JcContext.CurrentUser.Sysadmin;
			}
		}
		
		private void JcDialogFormStyleEditor_Load(object sender, EventArgs e)
		{
			try
			{
				this.LoadLayout();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void buttonEditColor_Click(object sender, EventArgs e)
		{
			string strPropName = "";
			// strPropName stays "" unless the selected grid item is a Color property, and in that
			// case nothing happens.
			if (this.propertyGrid1.SelectedGridItem != null)
			{
				PropertyDescriptor pd = this.propertyGrid1.SelectedGridItem.PropertyDescriptor;
				if (pd.PropertyType == typeof(Color))
				{
					strPropName = pd.Name;
				}
			}

			if (strPropName != "")
			{
				try
				{
					object o = this.propertyGrid1.SelectedObject;
					Type t = o.GetType();
					// The property is looked up by name on the selected object's runtime type;
					// reflection or cast failures land in the catch and are shown as a message.
					System.Reflection.PropertyInfo pi = t.GetProperty(strPropName);
					Color curVal = (Color)pi.GetValue(o,null);
					ColorDialog cd = new ColorDialog();
					cd.FullOpen = true;
					cd.Color = curVal;
					if (cd.ShowDialog() == DialogResult.OK)
					{
						// Compared before SetValue so that confirming the same color does not
						// trigger a style notification.
						bool changed = cd.Color != curVal;
						pi.SetValue(o,cd.Color,null);
						notifyPropChange = false;
						this.propertyGrid1.Refresh();
						notifyPropChange = true;
						if (changed)
						{
							JcAppStyleHandler.NotifyStyleLoaded();
						}
					}					
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		private void propertyGrid1_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			// Category rows and an empty selection have no descriptor, so the button is hidden for
			// them.
			if (e.NewSelection != null && e.NewSelection.PropertyDescriptor != null)
			{
				if (e.NewSelection.PropertyDescriptor.PropertyType == typeof(Color))
				{
					this.buttonEditColor.Visible = true;
				}
				else
				{
					this.buttonEditColor.Visible = false;
				}
			}
			else
			{
				this.buttonEditColor.Visible = false;
			}
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			// Only a non-empty style name is passed to ChangeStyle.
			string styleKey = cb.SelectedItem.ToString();
			if (styleKey.Length > 0)
			{
				JcAppStyleHandler.ChangeStyle(styleKey);
			}
		}

		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (notifyPropChange)
			{
				JcAppStyleHandler.NotifyStyleLoaded();
			}
		}

		public object PropertyBoxObject
		{
			get
			{
				return this.propertyGrid1.SelectedObject;
			}
			set
			{
				this.propertyGrid1.SelectedObject = value;
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			JcDialogFormStyleCode frmObj = new JcDialogFormStyleCode();
			frmObj.Show();
		}

		private void button2_Click(object sender, EventArgs e)
		{
			try
			{
				JcAppStyleHandler.SaveStyle();
			}
			catch(Exception ex)
			{
				// Only the first inner exception's message is appended; deeper causes are not
				// included.
				string msg = ex.Message;
				Exception ex1 = ex;
				if (ex1.InnerException != null)
				{
					ex1 = ex1.InnerException;
					msg += "\n" + ex1.Message;
				}
				JcContext.MessageBoxOkError(msg);
			}
		}

		private void button3_Click(object sender, EventArgs e)
		{
			try
			{
				// Error reporting matches the save button: the outer message plus the first inner
				// message.
				JcAppStyleHandler.LoadStyle();
			}
			catch (Exception ex)
			{
				string msg = ex.Message;
				if (ex.InnerException != null)
				{
					msg += "\n" + ex.InnerException.Message;
				}
				JcContext.MessageBoxOkError(msg);
			}
		}

		#region Vom Windows Form Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcDialogFormStyleEditor));
			this.buttonEditColor = new System.Windows.Forms.Button();
			this.buttonShowCode = new System.Windows.Forms.Button();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonSaveStyle = new System.Windows.Forms.Button();
			this.buttonLoadStyle = new System.Windows.Forms.Button();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(412, 436);
			this.buttonOK.Visible = false;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(484, 436);
			// 
			// c1ContextMenuForm
			// 
			this.c1ContextMenuForm.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
																											this.c1CommandLinkSaveSettings,
																											this.c1CommandLinkResetForm,
																											this.c1CommandLinkSaveDefaults,
																											this.c1CommandLinkClose});
			((System.Collections.ArrayList)(this.c1CommandHolder1.Commands)).AddRange(new object[] {
																										this.c1CommandClose,
																										this.c1CommandResetForm,
																										this.c1CommandSaveSettings,
																										this.c1CommandSaveDefaults,
																										this.c1ContextMenuForm});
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
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			this.imageList2424.Images.SetKeyName(0, "");
			this.imageList2424.Images.SetKeyName(1, "");
			this.imageList2424.Images.SetKeyName(2, "");
			// 
			// buttonEditColor
			// 
			this.buttonEditColor.Location = new System.Drawing.Point(396, 4);
			this.buttonEditColor.Name = "buttonEditColor";
			this.buttonEditColor.Size = new System.Drawing.Size(128, 28);
			this.buttonEditColor.TabIndex = 12;
			this.buttonEditColor.Text = "Farbe bearbeiten";
			this.buttonEditColor.UseVisualStyleBackColor = true;
			// 
			// buttonShowCode
			// 
			this.buttonShowCode.Location = new System.Drawing.Point(264, 4);
			this.buttonShowCode.Name = "buttonShowCode";
			this.buttonShowCode.Size = new System.Drawing.Size(132, 28);
			this.buttonShowCode.TabIndex = 11;
			this.buttonShowCode.Text = "Code anzeigen";
			this.buttonShowCode.UseVisualStyleBackColor = true;
			this.buttonShowCode.Click += new System.EventHandler(this.button1_Click);
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Items.AddRange(new object[] {
														   "System",
														   "Custom",
														   "Office2007Black",
														   "Office2007Blue",
														   "Office2007Silver",
														   "Office2003Black",
														   "Office2003Blue",
														   "Office2003Silver"});
			this.comboBox1.Location = new System.Drawing.Point(80, 8);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(180, 21);
			this.comboBox1.TabIndex = 10;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.propertyGrid1.Location = new System.Drawing.Point(4, 228);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(400, 204);
			this.propertyGrid1.TabIndex = 9;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(0, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 13);
			this.label1.TabIndex = 13;
			this.label1.Text = "Stil wählen:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonSaveStyle
			// 
			this.buttonSaveStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSaveStyle.Location = new System.Drawing.Point(256, 436);
			this.buttonSaveStyle.Name = "buttonSaveStyle";
			this.buttonSaveStyle.Size = new System.Drawing.Size(116, 28);
			this.buttonSaveStyle.TabIndex = 14;
			this.buttonSaveStyle.Text = "Style speichern";
			this.buttonSaveStyle.UseVisualStyleBackColor = true;
			this.buttonSaveStyle.Click += new System.EventHandler(this.button2_Click);
			// 
			// buttonLoadStyle
			// 
			this.buttonLoadStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonLoadStyle.Location = new System.Drawing.Point(372, 436);
			this.buttonLoadStyle.Name = "buttonLoadStyle";
			this.buttonLoadStyle.Size = new System.Drawing.Size(112, 28);
			this.buttonLoadStyle.TabIndex = 15;
			this.buttonLoadStyle.Text = "Style neu laden";
			this.buttonLoadStyle.UseVisualStyleBackColor = true;
			this.buttonLoadStyle.Click += new System.EventHandler(this.button3_Click);
			// 
			// JcDialogFormStyleEditor
			// 
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(562, 469);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonLoadStyle,
																		  this.buttonSaveStyle,
																		  this.label1,
																		  this.buttonEditColor,
																		  this.buttonShowCode,
																		  this.comboBox1,
																		  this.propertyGrid1});
			this.Name = "JcDialogFormStyleEditor";
			this.Text = "Style Editor";
			this.Load += new System.EventHandler(this.JcDialogFormStyleEditor_Load);
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.propertyGrid1, 0);
			this.Controls.SetChildIndex(this.comboBox1, 0);
			this.Controls.SetChildIndex(this.buttonShowCode, 0);
			this.Controls.SetChildIndex(this.buttonEditColor, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.buttonSaveStyle, 0);
			this.Controls.SetChildIndex(this.buttonLoadStyle, 0);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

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
	}
}
