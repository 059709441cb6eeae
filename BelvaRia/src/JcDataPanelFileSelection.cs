/*
 * Provides a file-name field with a "wählen" button inside a captioned group box, for choosing a
 * file to open or to save. Typing sets a dirty flag: the text box's Validated event then raises
 * FileTextChanged, and GetFileName checks the name against the disk before returning it. Choosing
 * a file through the dialog, or an accepted GetFileName call, clears the flag, so an unchanged
 * name is not checked again. The chosen file is kept in the settings store under settingBase +
 * "_SelectedFile", at "server" level for defaults and "user" otherwise.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.OleDb;

namespace BelvaRia
{
  /// <summary>
  /// Summary description for JcDataPanelFileSelection.
  /// </summary>
	public class JcDataPanelFileSelection : JcDataPanel
	{
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Panel panel1;
    private JcTextBox jcTextBox1;
    private System.Windows.Forms.Button buttonSelectFile;
    private System.Windows.Forms.OpenFileDialog openFileDialog1;
    private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    private System.ComponentModel.IContainer components;
    
    /// <summary>
    /// True once the user has typed into the text box, so the name has not been checked since it
    /// last changed. Choosing in the dialog clears it, and so does an accepted GetFileName; loading
    /// from settings sets it.
    /// </summary>
    private bool dirty = false;

    private string defaultFileName = "";
    /// <summary>
    /// Pipe-separated pairs of description and pattern in FileDialog.Filter format; the default
    /// offers text files and all files.
    /// </summary>
    private string fileFilter = "txt Dateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
    private bool openMode = true;
    private bool checkFileExists = true;

    //Events
    public event EventHandler FileTextChanged;
    public event EventHandler FileSelected;

    public JcDataPanelFileSelection()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // Wired after InitializeComponent, because jcTextBox1 only exists once that call has run.
      this.jcTextBox1.TextChanged += new EventHandler(jcTextBox1_TextChanged);
      this.jcTextBox1.Validated += new EventHandler(jcTextBox1_Validated);
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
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


    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.jcTextBox1 = new BelvaRia.JcTextBox(this.components);
      this.buttonSelectFile = new System.Windows.Forms.Button();
      this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
      this.groupBox1.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.jcTextBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.groupBox1.Controls.Add(this.panel1);
      this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.groupBox1.Location = new System.Drawing.Point(4, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(508, 52);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "groupBox1";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.jcTextBox1);
      this.panel1.Controls.Add(this.buttonSelectFile);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.panel1.Location = new System.Drawing.Point(3, 16);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(502, 33);
      this.panel1.TabIndex = 0;
      // 
      // jcTextBox1
      // 
      this.jcTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.jcTextBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
      this.jcTextBox1.Location = new System.Drawing.Point(4, 4);
      this.jcTextBox1.Name = "jcTextBox1";
      this.jcTextBox1.QualifiedName = "";
      this.jcTextBox1.Size = new System.Drawing.Size(428, 20);
      this.jcTextBox1.TabIndex = 9;
      this.jcTextBox1.Tag = null;
      // 
      // buttonSelectFile
      // 
      this.buttonSelectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonSelectFile.Location = new System.Drawing.Point(434, 4);
      this.buttonSelectFile.Name = "buttonSelectFile";
      this.buttonSelectFile.Size = new System.Drawing.Size(66, 24);
      this.buttonSelectFile.TabIndex = 8;
      this.buttonSelectFile.Text = "wählen";
      this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
      // 
      // JcDataPanelFileSelection
      // 
      this.Controls.Add(this.groupBox1);
      this.Name = "JcDataPanelFileSelection";
      this.Size = new System.Drawing.Size(516, 60);
      this.Load += new System.EventHandler(this.JcDataPanelFileSelection_Load);
      this.groupBox1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.jcTextBox1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion


    #region Properties
    private void jcTextBox1_TextChanged(object sender, EventArgs e)
    {
      // Setting Text from code also lands here, so the dialog handler has to clear the flag after
      // it writes the chosen name.
      dirty = true;
    }

    //Programmablauf des Events FileTextChanged
    private void jcTextBox1_Validated(object sender, EventArgs e)
    {
      // The flag is not cleared here, so every later validation raises FileTextChanged again until
      // the name is accepted or a file is picked in the dialog.
      if (dirty && FileTextChanged != null)
      {
        FileTextChanged(this, new System.EventArgs());
      }
    }


    public string Caption
    {
      get
      {
        return groupBox1.Text;
      }
      set
      {
        groupBox1.Text = value;
      }
    }

    public string FileName
    {
      get
      {
        // The name lives only in the text box; there is no separate field behind it.
        return jcTextBox1.Value.ToString();
      }
      set
      {
        jcTextBox1.Value = value;
      }
    }

    //Prüft den Dateinamen. Bei fehlendem oder ungültigem Dateinamen wird eine MessageBox gezeigt,
    //der Focus auf das Textfeld gesetzt und ein leerer Dateiname zurückgegeben.
    public string GetFileName(string errMsg)
    {
      string fileName = this.FileName;
      // An empty name is always rejected, whatever the mode, and errMsg replaces the default
      // prompt unless it is empty too.
      if (fileName == "")
      {
        string text = errMsg;
        if (text == "")
        {
          text = "Bitte Datei wählen";
        }
        JcContext.MessageBoxOkWarning(text);
        this.jcTextBox1.Focus();
      }
      else if (dirty)
      {
        FileInfo fi = new FileInfo(fileName);
        bool exists = fi.Exists;
        // Save mode only asks before overwriting; a file that does not exist yet is accepted.
        if (!OpenMode)  //going to write the file
        {
          if (exists)
          {
            // No rejects the name and returns an empty string.
            if (JcContext.MessageBoxYesNoQuestion("Die Datei " + fileName + " existiert.\nSoll sie überschrieben werden?") == DialogResult.No)
            {
              this.jcTextBox1.Focus();
              fileName = "";
            }
          }
        }
        else
        {
          // In open mode with CheckFileExists false, any name is accepted. Example: "C:\x.txt"
          // that is missing with checkFileExists true gives a warning and returns "".
          if (checkFileExists && !exists)
          {
            JcContext.MessageBoxOkWarning("Die Datei " + fileName + " existiert nicht.");
            this.jcTextBox1.Focus();
            fileName = "";
          }
        }
      }

      // The flag is reset unless the name was rejected, so a rejected name is checked again.
      if (fileName != "")
      {
        dirty = false; //...so it doesn't indicate a dirty form in settings management   
      }
      return fileName;
    }

    //Vorgabe-Dateiname für den Standarddialog zur Dateisuche (optional)
    public string DefaultFileName
    {
      get
      {
        return defaultFileName;
      }
      set
      {
        // The value is passed through JcLib.ToFilenameString before it is stored, so the getter
        // may return text other than what was set.
        defaultFileName = JcLib.ToFilenameString(value);
      }
    }

    //Property für den Filter im Standarddialog zur Dateisuche (optional)
    public virtual string FileFilter
    {
      get
      {
        return fileFilter;
      }
      set
      {
        fileFilter = value;
      }
    }

    //für die Frage, ob der Standarddialog zum Finden/Speichern der Datei im Modus "öffnen" oder "speichern" gestartet werden soll.
    public bool OpenMode
    {
      get
      {
        return openMode;
      }
      set
      {
        openMode = value;
      }
    }

    //für die Frage, ob die gewählte Datei bereits existieren muss.
    public bool CheckFileExists
    {
      get
      {
        return checkFileExists;
      }
      set
      {
        checkFileExists = value;
      }
    }
    #endregion

    #region Settings

    public override void LoadDataFromSettings(bool loadDefaults, string settingBase)
    {
      try
			{
        // For example, settingBase "Export" gives the key "Export_SelectedFile".
        string key = settingBase + "_SelectedFile";
        string sFile = "";

        string level = loadDefaults ? "server" : "user";
        if (JcContext.UseSystemDb || JcContext.UseRegistry)
        {
          // With neither the system database nor the registry in use, sFile stays "" and the panel
          // keeps its current name.
          sFile = JcContext.Config(level, key, "");
        }
        if (sFile != "")
        {
          // A stored name whose file is gone is ignored silently. One that still exists is marked
          // dirty, so the next GetFileName checks it again.
          if (File.Exists(sFile))
          {
            this.FileName = sFile;
            dirty = true;
          }
        }
      }
      catch (Exception e)
      {
        // Any failure while reading settings is rethrown wrapped as a warning-level JcException.
        throw new JcException(JcErrorLevel.Warning, "Problem beim Laden von Datei-Voreinstellungen", e);
      }
    }

    //übergibt die Settings zur Bearbeitung an den Context, der über den Settingsspeicher bestimmt
    public override void SaveDataToSettings(bool saveDefaults, string settingBase)
    {
      string key = settingBase + "_SelectedFile";
      string level = saveDefaults ? "server" : "user";
      // The current name is written even when it is empty, which overwrites an earlier stored
      // file.
      JcContext.SaveConfig(level, key, this.FileName);
    }

    #endregion

    #region Event Handling

    private void JcDataPanelFileSelection_Load(object sender, System.EventArgs e)
    {
      
    }

    //Dateiauswahl über den Standarddialog zum Öffnen bzw. Speichern
    private void buttonSelectFile_Click(object sender, System.EventArgs e)
    {
      try
      {
        // OpenMode picks the dialog: true uses the open dialog, false the save dialog.
        FileDialog fileDialog = !OpenMode ? (FileDialog)this.saveFileDialog1 : (FileDialog)this.openFileDialog1;
        // The dialog starts from the typed name, or from DefaultFileName when the box is empty.
        if (jcTextBox1.Text != "")
        {
          fileDialog.FileName = jcTextBox1.Text;
        }
        else if (DefaultFileName != "")
        {
          fileDialog.FileName = DefaultFileName;
        }
        if (OpenMode)
        {
          openFileDialog1.Multiselect = false;
        }

        fileDialog.Filter = FileFilter;
        // The dialog enforces existence itself, which is why a name picked here does not need the
        // GetFileName check.
        fileDialog.CheckFileExists = CheckFileExists;
        if (fileDialog.ShowDialog() == DialogResult.OK)
        {
          if (fileDialog.FileNames.Length > 0)
          {
            jcTextBox1.Text = fileDialog.FileNames[0];
            // Assigning Text above has just set dirty through TextChanged; it is cleared here so
            // GetFileName trusts the dialog's choice.
            this.dirty = false;

            if (jcTextBox1.Text.Length > 0 && FileSelected != null)
            {
              // The sender passed is the chosen file name string, not this panel.
              FileSelected(jcTextBox1.Text, new System.EventArgs());
            }
          }
        }
      }
      catch (System.Exception ex)
      {
        // Any exception from the dialog is shown as a warning and goes no further.
        JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("", ex));
      }
    }
    #endregion
	}
}
