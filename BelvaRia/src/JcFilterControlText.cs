using System;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Text filter box whose entered value feeds the WHERE part of a query; an empty entry counts
	/// as no filter.
	/// </summary>
	public class JcFilterControlText : JcFilterControl
	{
		private JcTextBox jcTextBoxFilterValue;
		private System.ComponentModel.IContainer components;
		private ToolTip toolTipFilterValue;

		public JcFilterControlText()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Bereinigung der verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.  
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.jcTextBoxFilterValue = new JcTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxFilterValue)).BeginInit();
			this.SuspendLayout();

			this.jcTextBoxFilterValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxFilterValue.Location = new System.Drawing.Point(0, 0);
			this.jcTextBoxFilterValue.Name = "jcTextBoxFilterValue";
			this.jcTextBoxFilterValue.Size = new System.Drawing.Size(92, 20);
			this.jcTextBoxFilterValue.TabIndex = 0;
			this.jcTextBoxFilterValue.Tag = null;
			this.jcTextBoxFilterValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
									 | System.Windows.Forms.AnchorStyles.Right;

			this.Controls.Add(this.jcTextBoxFilterValue);

			this.Name = "JcFilterControlText";
			this.Size = new System.Drawing.Size(92, 20);
			this.Load += new System.EventHandler(this.JcFilterControlText_Load);

			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxFilterValue)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Eigenschaft, die das Eingabesteuerelement sperrt oder den Sperrstatus abfragt: true | false.
		/// </summary>
		public override bool Locked
		{
			// The lock state is derived from the text box's Enabled flag, so locked means disabled
			// and there is no separate field.
			get
			{
				if (jcTextBoxFilterValue != null)
				{
					return !jcTextBoxFilterValue.Enabled;
				}

				return false;
			}
			set
			{
				if (jcTextBoxFilterValue != null)
				{
					jcTextBoxFilterValue.Enabled = !value;
				}
			}
		}

		/// <summary>
		/// Eigenschaft, die die maximale Länge des Eingabesteuerelements reduziert.
		/// </summary>
		public override int MaxLength
		{
			get
			{
				if (jcTextBoxFilterValue != null)
				{
					return jcTextBoxFilterValue.MaxLength;
				}

				return 0;
			}
			set
			{
				if (jcTextBoxFilterValue != null)
				{
					jcTextBoxFilterValue.MaxLength = value;
				}
			}
		}

		/// <summary>
		/// Datentyp des Eingabesteuerelements.
		/// </summary>
		public override Type FilterDataType
		{
			get
			{
				if (jcTextBoxFilterValue != null)
				{
					return jcTextBoxFilterValue.DataType;
				}

				// Without the text box, string is reported as the data type.
				return Type.GetType("System.String");
			}
			set
			{
				if (jcTextBoxFilterValue != null)
				{
					jcTextBoxFilterValue.DataType = value;
				}
			}
		}

		/// <summary>
		/// Eigenschaft, die den Wert liefert, der im WHERE-Teil der SQL-Anweisung eingesetzt wird. Beispiel:
		/// SELECT * FROM tabelle WHERE Feld = WhereValue
		/// </summary>
		public override string WhereValue
		{
			// An empty entry is returned as null, not as an empty string, so callers see it as no
			// filter value.
			get
			{
				string retVal = null;

				if (jcTextBoxFilterValue != null && jcTextBoxFilterValue.Value != null)
				{
					// Value is checked for null above, otherwise ToString throws.
					retVal = jcTextBoxFilterValue.Value.ToString();
					if (retVal.Length == 0)
					{
						retVal = null;
					}
				}

				return retVal;
			}
			set
			{
				// Unlike the getter, this does not check the text box for null.
				jcTextBoxFilterValue.Value = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Bestimmt den ToolTipText und dient als Tipp hinter der Maus. Hier ist der ToolTip der JcTextBox eingestellt.
		/// </summary>
		/// <param name="text">Einzustellender ToolTip-Text</param>
		public override void SetToolTipText(string text)
		{
			// An empty text leaves the existing tooltip unchanged; a null text throws.
			if (text.Length > 0)
			{
				// One ToolTip is created on first use and reused; the container disposes it.
				if (toolTipFilterValue == null)
				{
					toolTipFilterValue = new ToolTip(this.components);
				}
				toolTipFilterValue.SetToolTip(jcTextBoxFilterValue, text);
			}
		}

		/// <summary>
		/// Inhalt des Steuerelementes löschen.
		/// </summary>
		public override void Clear()
		{
			jcTextBoxFilterValue.Value = null;
		}

		#endregion

		#region EventHandlers

		private void JcFilterControlText_Load(object sender, System.EventArgs e)
		{
			// The double-click handler is attached on Load, so double-clicking clears the filter
			// only after the control has been loaded.
			this.jcTextBoxFilterValue.DoubleClick += new System.EventHandler(this.jcTextBoxFilterValue_DoubleClick);
		}

		/// <summary>
		/// Inhalt der JcTextBox löschen.
		/// </summary>
		private void jcTextBoxFilterValue_DoubleClick(object sender, System.EventArgs e)
		{
			this.Clear();
		}


		#endregion
	}
}
