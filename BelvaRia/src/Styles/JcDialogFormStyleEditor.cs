/*
 * A dialog for editing the current application style. A property grid shows
 * JcAppStyleHandler.CurrentStyle, a combo box switches between the JcAppStyleEnum styles, and
 * buttons save, reload, edit a colour or show code. Edits made in the grid or the colour dialog
 * notify the style handler and set styleDirty; saving clears it. Cancel reloads the stored style,
 * while OK asks whether to save. notifyPropChange turns off change handling while code swaps or
 * refreshes the grid's object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Command;
using System.Data;

namespace BelvaRia.Styles
{
	public class JcDialogFormStyleEditor : JcSizeableDialogFormHeader
	{
		private System.ComponentModel.IContainer components;

		private bool styleDirty = false;
		private Button buttonLoadStyle;
		private Button buttonSaveStyle;
		private PropertyGrid propertyGrid1;
		private Button buttonEditColor;
		private Button buttonShowCode;
		private JcComboBox jcComboBox1;
		private Label label1;


		public JcDialogFormStyleEditor()
			: base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Handlers are wired only on the first initialisation. The combo handler is attached after
		/// SelectedItem is set, so selecting the current key at startup does not call ChangeStyle.
		/// </summary>
		protected override void InitializeJcForm()
		{
			if (!this.Initialised)
			{
				base.InitializeJcForm();
				this.FormText = "Layout Editor";
				this.jcDataPanelHeader1.CaptionFromSettings = false;
				this.jcDataPanelHeader1.Caption = this.FormText;
				this.AllowContextmenu = true;

				this.buttonEditColor.Visible = false;
				// Only system administrators see the code button.
				this.buttonShowCode.Visible = JcContext.CurrentUser.Sysadmin;

				this.propertyGrid1.SelectedObject = JcAppStyleHandler.CurrentStyle;
				this.propertyGrid1.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(propertyGrid1_SelectedGridItemChanged);
				this.propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);

				this.jcComboBox1.Items.Clear();
				foreach (string str in Enum.GetNames(typeof(JcAppStyleEnum)))
				{
					this.jcComboBox1.Items.Add(str);
				}
				string key = JcAppStyleHandler.AppStyleKey;
				this.jcComboBox1.SelectedItem = key;
				this.jcComboBox1.SelectedIndexChanged += new System.EventHandler(jcComboBox1_SelectedIndexChanged);
				this.FormClosing += new FormClosingEventHandler(JcDialogFormStyleEditor_FormClosing);
			}
		}

		private void JcDialogFormStyleEditor_Load(object sender, EventArgs e)
		{
			LoadLayout();
		}

		private void JcDialogFormStyleEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// With notifications off, clearing the grid's object while closing does not mark the
			// style as changed.
			notifyPropChange = false;
			this.propertyGrid1.SelectedObject = null;
		}

		private bool notifyPropChange = true;

		private void propertyGrid1_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			if ((e.NewSelection != null) && (e.NewSelection.PropertyDescriptor != null))
			{
				// The colour button is shown only while a Color property is selected.
				if (e.NewSelection.PropertyDescriptor.PropertyType == typeof(System.Drawing.Color))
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

		private void jcComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox combo = (ComboBox)sender;
			string selectedItem = combo.SelectedItem.ToString();
			if (selectedItem.Length > 0)
			{
				JcAppStyleHandler.ChangeStyle(selectedItem);
				// The grid gets the new style object with notifications off, so the swap is not
				// counted as an edit and styleDirty keeps its value.
				notifyPropChange = false;
				if(this.propertyGrid1 != null)
				{
					this.propertyGrid1.SelectedObject = JcAppStyleHandler.CurrentStyle;
				}
				notifyPropChange = true;
			}
		}

		private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if(notifyPropChange)
			{
				JcAppStyleHandler.NotifyStyleLoaded();
				styleDirty = true;
			}
		}

		private void buttonSaveStyle_Click(object sender, EventArgs e)
		{
			this.styleDirty = false;
			JcAppStyleHandler.SaveStyle();
		}

		private void buttonLoadStyle_Click(object sender, EventArgs e)
		{
			DialogResult dr = DialogResult.OK;
			if (this.styleDirty)
			{
				// With unsaved changes, the user must confirm before the reload discards them.
				dr = JcContext.MessageBoxOkCancelQuestion("Änderungen verwerfen?");
			}
			if (dr == DialogResult.OK) 
			{
				JcAppStyleHandler.LoadStyle();
				this.propertyGrid1.SelectedObject = JcAppStyleHandler.CurrentStyle;
				this.styleDirty = false;
			}
		}

		private void buttonEditColor_Click(object sender, EventArgs e)
		{
			string propName = "";
			if (this.propertyGrid1.SelectedGridItem != null)
			{
				System.ComponentModel.PropertyDescriptor pd = this.propertyGrid1.SelectedGridItem.PropertyDescriptor;
				if (pd.PropertyType == typeof(System.Drawing.Color)) 
				{
					propName = pd.Name;
				}
			}
			if (propName != "")
			{
				try
				{
					object obj = this.propertyGrid1.SelectedObject; 
					System.Type styleType = obj.GetType();
					System.Reflection.PropertyInfo prop = styleType.GetProperty(propName);
					// The colour is read and written through reflection on the grid's object by
					// property name. This changes the style directly, bypassing the grid's change
					// event, so the notify below is done by hand.
					System.Drawing.Color col = (System.Drawing.Color)prop.GetValue(obj, null);
					System.Windows.Forms.ColorDialog colorDlg = 
						new System.Windows.Forms.ColorDialog();
					colorDlg.FullOpen = true; // Unter Win 98 nicht abschaltbar!!!
					colorDlg.Color = col;
					if (colorDlg.ShowDialog() == DialogResult.OK) 
					{
						// Compared before writing, so picking the same colour leaves the style
						// clean.
						bool b = (colorDlg.Color != col);
						prop.SetValue(obj, colorDlg.Color, null);
						this.notifyPropChange = false;
						this.propertyGrid1.Refresh();
						this.notifyPropChange = true;
						if (b) 
						{
							JcAppStyleHandler.NotifyStyleLoaded();
							this.styleDirty = true;
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		private void buttonShowCode_Click(object sender, EventArgs e)
		{
			using (JcDialogFormStyleCode df = new JcDialogFormStyleCode())
			{
				df.ShowDialog();
			}
		}

		protected override void OnButtonCancelClicked(object sender, EventArgs e)
		{
			if (styleDirty) 
			{
				// Reloading the stored style undoes the unsaved edits already applied to the live
				// style.
				JcAppStyleHandler.LoadStyle();
			}
			base.OnButtonCancelClicked (sender, e);
		}

		protected override void OnButtonOkClicked(object sender, EventArgs e)
		{
			if (styleDirty)
			{
				DialogResult dr = JcContext.MessageBoxOkCancelQuestion("Soll der Style gespeichert werden?");
				if (dr == DialogResult.OK) 
				{
					JcAppStyleHandler.SaveStyle();
				}
			}
			// The form closes whether or not the user chose to save.
			this.Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose (disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcDialogFormStyleEditor));
            this.buttonLoadStyle = new System.Windows.Forms.Button();
            this.buttonSaveStyle = new System.Windows.Forms.Button();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.buttonEditColor = new System.Windows.Forms.Button();
            this.buttonShowCode = new System.Windows.Forms.Button();
            this.jcComboBox1 = new BelvaRia.JcComboBox(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.panelMainBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Size = new System.Drawing.Size(490, 549);
            // 
            // jcDataPanelHeader1
            // 
            this.jcDataPanelHeader1.Size = new System.Drawing.Size(490, 56);
            // 
            // panelMainBottom
            // 
            this.panelMainBottom.Controls.Add(this.label1);
            this.panelMainBottom.Controls.Add(this.jcComboBox1);
            this.panelMainBottom.Controls.Add(this.buttonLoadStyle);
            this.panelMainBottom.Controls.Add(this.buttonEditColor);
            this.panelMainBottom.Controls.Add(this.buttonSaveStyle);
            this.panelMainBottom.Controls.Add(this.propertyGrid1);
            this.panelMainBottom.Controls.Add(this.buttonShowCode);
            this.panelMainBottom.Size = new System.Drawing.Size(490, 489);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(344, 555);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(416, 555);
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
            // buttonLoadStyle
            // 
            this.buttonLoadStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLoadStyle.Location = new System.Drawing.Point(376, 84);
            this.buttonLoadStyle.Name = "buttonLoadStyle";
            this.buttonLoadStyle.Size = new System.Drawing.Size(112, 28);
            this.buttonLoadStyle.TabIndex = 17;
            this.buttonLoadStyle.Text = "Stil neu laden";
            this.buttonLoadStyle.UseVisualStyleBackColor = true;
            this.buttonLoadStyle.Click += new System.EventHandler(this.buttonLoadStyle_Click);
            // 
            // buttonSaveStyle
            // 
            this.buttonSaveStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSaveStyle.Location = new System.Drawing.Point(376, 56);
            this.buttonSaveStyle.Name = "buttonSaveStyle";
            this.buttonSaveStyle.Size = new System.Drawing.Size(112, 28);
            this.buttonSaveStyle.TabIndex = 16;
            this.buttonSaveStyle.Text = "Stil speichern";
            this.buttonSaveStyle.UseVisualStyleBackColor = true;
            this.buttonSaveStyle.Click += new System.EventHandler(this.buttonSaveStyle_Click);
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGrid1.Location = new System.Drawing.Point(4, 32);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(368, 455);
            this.propertyGrid1.TabIndex = 10;
            // 
            // buttonEditColor
            // 
            this.buttonEditColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditColor.Location = new System.Drawing.Point(376, 112);
            this.buttonEditColor.Name = "buttonEditColor";
            this.buttonEditColor.Size = new System.Drawing.Size(112, 28);
            this.buttonEditColor.TabIndex = 19;
            this.buttonEditColor.Text = "Farbe bearbeiten";
            this.buttonEditColor.UseVisualStyleBackColor = true;
            this.buttonEditColor.Click += new System.EventHandler(this.buttonEditColor_Click);
            // 
            // buttonShowCode
            // 
            this.buttonShowCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonShowCode.Location = new System.Drawing.Point(376, 140);
            this.buttonShowCode.Name = "buttonShowCode";
            this.buttonShowCode.Size = new System.Drawing.Size(112, 28);
            this.buttonShowCode.TabIndex = 18;
            this.buttonShowCode.Text = "Code anzeigen";
            this.buttonShowCode.UseVisualStyleBackColor = true;
            this.buttonShowCode.Click += new System.EventHandler(this.buttonShowCode_Click);
            // 
            // jcComboBox1
            // 
            this.jcComboBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(160)))));
            this.jcComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.jcComboBox1.FormattingEnabled = true;
            this.jcComboBox1.Location = new System.Drawing.Point(92, 4);
            this.jcComboBox1.Name = "jcComboBox1";
            this.jcComboBox1.QualifiedName = "";
            this.jcComboBox1.Size = new System.Drawing.Size(228, 21);
            this.jcComboBox1.TabIndex = 20;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(4, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "Stil wählen:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // c1CommandHolder1
            // 
                this.c1CommandHolder1.SetC1ContextMenu(this, c1ContextMenuForm);
            // 
            // JcDialogFormStyleEditor
            // 
            this.ClientSize = new System.Drawing.Size(490, 587);
            this.Name = "JcDialogFormStyleEditor";
            this.Load += new System.EventHandler(this.JcDialogFormStyleEditor_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMainBottom.ResumeLayout(false);
            this.panelMainBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
