/*
 * Shows a header with a bold caption strip above an explanation area, with a splitter between them
 * so the caption's height can be changed. InitializeJcControl runs once and can replace the
 * caption and explanation with server settings; by default only the explanation is replaced. It
 * also restores the caption height from user or server settings. SaveLayout writes that height
 * back, and SetAppStyle colours the caption strip from the current application style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using Crypto = System.Security.Cryptography;
using System.IO; //for files, directories
using Microsoft.Win32;

using BelvaRia.Styles;
using System.ComponentModel;

namespace BelvaRia
{
  /// <summary>
  /// Summary description for JcDataPanelHeader.
  /// </summary>
  public class JcDataPanelHeader : BelvaRia.JcDataPanel
	{
    private System.Windows.Forms.Panel panelMain;
    private System.Windows.Forms.Panel panelCaption;
    public C1.Win.C1Input.C1Label c1LabelCaption;
    private System.Windows.Forms.Splitter splitter1;
    private System.Windows.Forms.Panel panelExplanation;
    private C1.Win.C1Input.C1Label c1LabelExplanation;
    /// <summary>
    /// When true, InitializeJcControl replaces the designer caption with the server setting.
    /// </summary>
    private bool captionFromSettings = false;
    /// <summary>
    /// Unlike the caption, the explanation is taken from settings by default.
    /// </summary>
    private bool explanationFromSettings = true;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public JcDataPanelHeader()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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


    #region Programmablauf

      private void InitializeComponent()
      {
        this.panelMain = new System.Windows.Forms.Panel();
        this.panelExplanation = new System.Windows.Forms.Panel();
        this.c1LabelExplanation = new C1.Win.C1Input.C1Label();
        this.splitter1 = new System.Windows.Forms.Splitter();
        this.panelCaption = new System.Windows.Forms.Panel();
        this.c1LabelCaption = new C1.Win.C1Input.C1Label();
        this.panelMain.SuspendLayout();
        this.panelExplanation.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.c1LabelExplanation)).BeginInit();
        this.panelCaption.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.c1LabelCaption)).BeginInit();
        this.SuspendLayout();
        // 
        // panelMain
        // 
        this.panelMain.Controls.Add(this.panelExplanation);
        this.panelMain.Controls.Add(this.splitter1);
        this.panelMain.Controls.Add(this.panelCaption);
        this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelMain.Location = new System.Drawing.Point(0, 0);
        this.panelMain.Name = "panelMain";
        this.panelMain.Size = new System.Drawing.Size(320, 72);
        this.panelMain.TabIndex = 15;
        // 
        // panelExplanation
        // 
        this.panelExplanation.Controls.Add(this.c1LabelExplanation);
        this.panelExplanation.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelExplanation.Location = new System.Drawing.Point(0, 32);
        this.panelExplanation.Name = "panelExplanation";
        this.panelExplanation.Size = new System.Drawing.Size(320, 40);
        this.panelExplanation.TabIndex = 24;
        // 
        // c1LabelExplanation
        // 
        this.c1LabelExplanation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.c1LabelExplanation.Location = new System.Drawing.Point(8, 0);
        this.c1LabelExplanation.Name = "c1LabelExplanation";
        this.c1LabelExplanation.Size = new System.Drawing.Size(308, 36);
        this.c1LabelExplanation.TabIndex = 2;
        this.c1LabelExplanation.Tag = null;
        // 
        // splitter1
        // 
        this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
        this.splitter1.Location = new System.Drawing.Point(0, 28);
        this.splitter1.MinExtra = 2;
        this.splitter1.MinSize = 2;
        this.splitter1.Name = "splitter1";
        this.splitter1.Size = new System.Drawing.Size(320, 4);
        this.splitter1.TabIndex = 23;
        this.splitter1.TabStop = false;
        // 
        // panelCaption
        // 
        this.panelCaption.BackColor = System.Drawing.Color.White;
        this.panelCaption.Controls.Add(this.c1LabelCaption);
        this.panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
        this.panelCaption.Location = new System.Drawing.Point(0, 0);
        this.panelCaption.Name = "panelCaption";
        this.panelCaption.Size = new System.Drawing.Size(320, 28);
        this.panelCaption.TabIndex = 22;
        // 
        // c1LabelCaption
        // 
        this.c1LabelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.c1LabelCaption.BackColor = System.Drawing.Color.White;
        this.c1LabelCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.c1LabelCaption.Location = new System.Drawing.Point(8, 4);
        this.c1LabelCaption.Name = "c1LabelCaption";
        this.c1LabelCaption.Size = new System.Drawing.Size(308, 24);
        this.c1LabelCaption.TabIndex = 21;
        this.c1LabelCaption.Tag = null;
        this.c1LabelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // JcDataPanelHeader
        // 
        this.Controls.Add(this.panelMain);
        this.Name = "JcDataPanelHeader";
        this.Size = new System.Drawing.Size(320, 72);
        this.panelMain.ResumeLayout(false);
        this.panelExplanation.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.c1LabelExplanation)).EndInit();
        this.panelCaption.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.c1LabelCaption)).EndInit();
        this.ResumeLayout(false);

      }

    #endregion

    #region Programmablauf

      public string Caption
      {
        get
        {
          // A null label value reads as "", so callers never get null.
          string text = c1LabelCaption.Value == null ? "" : c1LabelCaption.Value.ToString();
          return text;
        }
        set
        {
          c1LabelCaption.Value = value;
        }
      }

      public string Explanation
      {
        get
        {
          string text = c1LabelExplanation.Value == null ? "" : c1LabelExplanation.Value.ToString();
          return text;
        }
        set
        {
          c1LabelExplanation.Value = value;
        }
      }

      public int CaptionHeight
      {
        get
        {
          return panelCaption.Height;
        }
        set
        {
          // Values outside the range are ignored without error. With panelMain 72 high, 28 is
          // applied, while 0 and 72 leave the height unchanged.
          if (value > 0 && value < panelMain.Height)
          {
            panelCaption.Height = value;
          }
        }
      }

      public bool CaptionFromSettings
     {
        get
        {
          return this.captionFromSettings;
        }
        set
        {
          this.captionFromSettings = value;
        }
      }

    public bool ExplanationFromSettings
    {
      get
      {
        return this.explanationFromSettings;
      }
      set
      {
        this.explanationFromSettings = value;
      }
    }

    #endregion

    #region Form overrides

    protected override void SetAppStyle()
    {
      base.SetAppStyle();
      
      this.c1LabelCaption.BackColor = JcAppStyleHandler.CurrentStyle.HeaderBackColor;
      this.c1LabelCaption.ForeColor = JcAppStyleHandler.CurrentStyle.HeaderForeColor;
      // The panel behind the label gets the same colour, so the strip shows no border around the
      // label.
      panelCaption.BackColor = JcAppStyleHandler.CurrentStyle.HeaderBackColor;
    }

    #endregion

    public override void InitializeJcControl()
    {
      // The guard makes later calls do nothing, including the base initialisation at the end.
      if (Initialised == false)
      {
        this.panelExplanation.Dock = DockStyle.Fill;
        // BaseKey is assigned before the QualifiedKey lookups below.
        BaseKey = JcLib.QualifiedParentName(this);
        string s;

        if (CaptionFromSettings)
        {
          // The current caption is passed as the fallback, so it stays unchanged when no setting
          // exists.
          s = JcContext.ServerConfig(this.QualifiedKey("Caption"), Caption);
          Caption = s;
        }

        if (ExplanationFromSettings)
        {
          s = JcContext.ServerConfig(this.QualifiedKey("Explanation"), Explanation);
          Explanation = s;
        }

        s = JcContext.UserOrServerConfig(this.QualifiedKey("CaptionHeight"), CaptionHeight.ToString());

        try
        {
          // Text that is not a number only shows a warning and keeps the current height; a number
          // out of range is dropped by the CaptionHeight setter.
          CaptionHeight = Convert.ToInt32(s);
        }
        catch (Exception ex)
        {
          JcContext.MessageBoxOkWarning("Einstellung für CaptionHeight konnte nicht interpretiert werden\n" + ex.Message);
        }
        base.InitializeJcControl();
      }
    }

    //Speichern der Layout-Einstellungen des aktiven Controls
    public override void SaveLayout(JcDomain domain)
    {
      // Only the caption height is saved; the caption and explanation are not written back.
      JcContext.SaveConfig(domain, this.QualifiedKey("CaptionHeight"), this.CaptionHeight.ToString());
    }
  }
}
