// Stand-in for ComponentOne C1Input: label, text box and data navigator on the Windows Forms
// Label, TextBox and UserControl. Only the members the program uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
	public enum VisualStyle { System }

	public class C1Label : Label, ISupportInitialize
	{
		private object labelValue;

		public object Value
		{
			get { return labelValue; }
			set
			{
				labelValue = value;
				Text = value == null ? "" : value.ToString();
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class C1TextBox : TextBox, ISupportInitialize
	{
		private object dataSource;
		private string dataField;

		public Type DataType { get; set; }
		public bool TextDetached { get; set; }
		public VisualStyle VisualStyle { get; set; }

		public object Value
		{
			get
			{
				if (DataType == null)
				{
					return Text;
				}
				if (Text.Length == 0)
				{
					return DBNull.Value;
				}
				return Convert.ChangeType(Text, DataType, CultureInfo.CurrentCulture);
			}
			set { Text = value == null ? "" : value.ToString(); }
		}

		public object DataSource
		{
			get { return dataSource; }
			set { dataSource = value; Bind(); }
		}

		public string DataField
		{
			get { return dataField; }
			set { dataField = value; Bind(); }
		}

		/// <summary>
		/// Always true, with no check of Text; C1TextBox tests the text against its DataType and
		/// returns false when it does not parse, so bad input is not caught here before Value
		/// converts it.
		/// </summary>
		public bool ValidateText()
		{
			return true;
		}

		private void Bind()
		{
			DataBindings.Clear();
			if (dataSource != null && !string.IsNullOrEmpty(dataField))
			{
				DataBindings.Add("Text", dataSource, dataField);
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class C1DropDownControl : C1TextBox
	{
	}

	public class NavigatorButtonToolTips
	{
		public string[] Content { get; set; }
	}

	public class NavigatorUIStrings
	{
		public string[] Content { get; set; }
	}

	// Buttons move the position of the DataSource's CurrencyManager, add a row or delete one.
	public class C1DbNavigator : UserControl, ISupportInitialize
	{
		private NavigatorButtonToolTips buttonToolTips = new NavigatorButtonToolTips();
		private NavigatorUIStrings uiStrings = new NavigatorUIStrings();

		public C1DbNavigator()
		{
			string[] names = new string[] { "Delete", "Add", "Last", "Next", "Previous", "First" };
			string[] texts = new string[] { "-", "+", ">|", ">", "<", "|<" };
			for (int i = 0; i < names.Length; i++)
			{
				Button button = new Button();
				button.Name = names[i];
				button.Text = texts[i];
				button.Width = 28;
				button.Dock = DockStyle.Left;
				button.Click += new EventHandler(ButtonClick);
				Controls.Add(button);
			}
		}

		/// <summary>
		/// ButtonSize, VisualStyle and ImageList are only stored: buttons stay 28 pixels wide with
		/// text captions, and ButtonToolTips shows no tooltips, unlike C1DbNavigator.
		/// </summary>
		public Size ButtonSize { get; set; }
		public VisualStyle VisualStyle { get; set; }
		public object DataSource { get; set; }
		public ImageList ImageList { get; set; }

		public NavigatorButtonToolTips ButtonToolTips
		{
			get { return buttonToolTips; }
		}

		public NavigatorUIStrings UIStrings
		{
			get { return uiStrings; }
		}

		private void ButtonClick(object sender, EventArgs e)
		{
			if (DataSource == null)
			{
				return;
			}
			CurrencyManager cm = (CurrencyManager)BindingContext[DataSource];
			switch (((Button)sender).Name)
			{
				case "First":
					cm.Position = 0;
					break;
				case "Previous":
					cm.Position = cm.Position - 1;
					break;
				case "Next":
					cm.Position = cm.Position + 1;
					break;
				case "Last":
					cm.Position = cm.Count - 1;
					break;
				case "Add":
					cm.AddNew();
					break;
				case "Delete":
					string question = UIString("Do you want to delete the row?");
					if (cm.Count > 0 && MessageBox.Show(question, UIString("Confirmation"), MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						cm.RemoveAt(cm.Position);
					}
					break;
			}
		}

		// UIStrings entries have the form "English text:translation".
		private string UIString(string key)
		{
			if (uiStrings.Content != null)
			{
				foreach (string entry in uiStrings.Content)
				{
					if (entry.StartsWith(key + ":"))
					{
						return entry.Substring(key.Length + 1);
					}
				}
			}
			return key;
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
