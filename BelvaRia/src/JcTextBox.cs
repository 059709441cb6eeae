/*
 * Text input whose background follows focus and enabled state: the default color while idle, the
 * active color while focused and the disabled color when disabled. The colors come from
 * JcAppStyleHandler.CurrentStyle outside design mode. They are fetched again on StyleLoaded when
 * JcContext.EditStyles is set. The public BackColor setter ignores values, so only these handlers
 * change the color. The parent form and a qualified name are looked up once and cached.
 */
using System;
using C1.Win.C1Input;
using System.Drawing;
using BelvaRia.Styles;

namespace BelvaRia
{
	/// <summary>
	/// Eingabefeld, dessen Hintergrundfarbe dem aktuellen Style und dem Fokus folgt.
	/// </summary>
	public class JcTextBox : C1TextBox
	{

		private System.ComponentModel.Container components = null;

		// provides the ParentForm
		private System.Windows.Forms.Form parentForm;

		// 25.07.05: während des onEnter() gesetzt, sonst aber off
		bool entered;

		// 25.07.05: Farben statt fixen Wert
		Color	backColorDefault	= Color.FromArgb(255, 255, 160);
		/// <summary>
		/// Fallback colors until setAppStyle replaces them; in design mode only the default color
		/// is applied.
		/// </summary>
		Color	backColorActive		= Color.White;
		Color	backColorDisabled	= Color.FromKnownColor(KnownColor.Control);

		/// <summary>
		/// A new value takes effect at the next Leave or enable change, not at once.
		/// </summary>
		public Color BackColorDefault
		{
			get {return backColorDefault;}
			set {backColorDefault = value;}
		}

		public JcTextBox(System.ComponentModel.IContainer container) 
		{
			container.Add(this);

			InitializeComponent();

			InitProperties();
		}

		public JcTextBox()
		{
			InitializeComponent();

			InitProperties();
		}

		/// <summary>
		/// Enthält die Code für die Initialisierung der Control-Eigenschaften.
		/// </summary>
		public virtual void InitProperties()
		{

			// Subscribes to StyleLoaded only under the same condition Dispose uses to unsubscribe.
			if (!this.DesignMode)
			{
				setAppStyle();
				// Falls style verändert wird, muss setAppStyle aufgerufen werden
				if (JcContext.EditStyles)
					JcAppStyleHandler.StyleLoaded += new EventHandler(JcAppStyleHandler_StyleLoaded);
			}
			else
			{
				base.BackColor		= backColorDefault;
			}
			// The focus and enable handlers are attached in design mode too.
			this.Enter += new EventHandler(JcTextBox_Enter);
			this.Leave += new EventHandler(JcTextBox_Leave);
			this.EnabledChanged += new EventHandler(JcTextBox_EnabledChanged);
		}

		private void JcTextBox_LostFocus(object sender, System.EventArgs e)
		{
			this.ValidateText();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate for the same method and instance compares equal, so this removes
				// the subscription made in InitProperties.
				if (!this.DesignMode && JcContext.EditStyles)
					JcAppStyleHandler.StyleLoaded -= new EventHandler(JcAppStyleHandler_StyleLoaded);
				
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#region properties

		/// <summary>
		/// Liefert den übergeordneten Form.
		/// </summary>
		public System.Windows.Forms.Form ParentForm 
		{
			get 
			{
				// Looked up once and cached; in design mode it stays null.
				if (parentForm == null && !this.DesignMode)
				{
					parentForm = JcLib.ParentForm(this);
				}
				return parentForm;

			}
		}

		#endregion

		private string qualifiedName = "";
		public string QualifiedName 
		{
			get 
			{
				// Built once as parent name, "_" and Name, e.g. "FormA" and "textBox1" give
				// "FormA_textBox1"; setting "" forces recomputation.
				if (qualifiedName == "" && !this.DesignMode)
				{
					qualifiedName = JcLib.QualifiedParentName(this);
					qualifiedName = qualifiedName + "_" + this.Name;
				}
				return qualifiedName;
			}
			set 
			{
				qualifiedName = value;
			}
		}

		/// <summary>
		/// Hides the base property; assignments through this type are discarded, while code holding
		/// the control as a base type still reaches the base setter.
		/// </summary>
		public new System.Drawing.Color BackColor
		{
			get { return base.BackColor;}
			set{/* do nothing */;}
		}
		private	void setAppStyle()
		{
			try
			{
				backColorActive		= JcAppStyleHandler.CurrentStyle.InputBackColorActive;
				backColorDefault	= JcAppStyleHandler.CurrentStyle.InputBackColorDefault;
				backColorDisabled	= JcAppStyleHandler.CurrentStyle.FormBackColor;
				this.VisualStyle = JcAppStyleHandler.CurrentStyle.InputStyle;

				// The entered flag picks the active color when the style is reloaded while the box
				// has focus.
				if (!base.Enabled) 
					base.BackColor = backColorDisabled;
				else
					base.BackColor = this.entered ? backColorActive : backColorDefault;
			}
			catch(Exception ex) 
			{
				// Style errors are shown in a message box, not thrown.
				JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem mit JcTextBox.setAppStyle().", ex));
			}
		}

		private void JcAppStyleHandler_StyleLoaded(object sender, EventArgs e)
		{
			setAppStyle();
		}

		private void JcTextBox_Enter(object sender, EventArgs e)
		{
			entered = true;
			base.BackColor = backColorActive;
		}

		private void JcTextBox_Leave(object sender, EventArgs e)
		{
			entered = false;
			base.BackColor = backColorDefault;
		}
		private void JcTextBox_EnabledChanged(object sender, EventArgs e)
		{
			// Re-enabling always uses the default color, even if the box has focus.
			if (!base.Enabled) 
				base.BackColor = backColorDisabled;
			else
				base.BackColor = backColorDefault;
		}

	}
}
