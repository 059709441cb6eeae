/*
 * Adds three step panels to the base wizard's panelSteps and registers them in StepPanels in the
 * order 0, 1, 2. The configuration panel and the JcConfigCheck stay null until set; the check can
 * be read through ConfigCheck but only changed through SetConfigCheck.
 */
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Basis des Wizards zur Konfiguration von Datenbanken: drei Schrittpanels, das
	/// Konfigurationspanel und der bearbeitete JcConfigCheck.
	/// </summary>
	public class JcWizardFormDbConfigurationBase : JcWizardFormHeaderBase
	{
		protected Panel panelStep0;
		protected Panel panelStep1;
		protected Panel panelStep2;
		private JcDataPanelDbConfigurationBase dbConfigurationPanel;
		private JcConfigCheck configCheck;

		public JcWizardFormDbConfigurationBase()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelStep0 = new System.Windows.Forms.Panel();
			this.panelStep1 = new System.Windows.Forms.Panel();
			this.panelStep2 = new System.Windows.Forms.Panel();
			this.panelSteps.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSteps
			// 
			this.panelSteps.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.panelStep0,
																					 this.panelStep1,
																					 this.panelStep2});
			this.StepPanels.Add(this.panelStep0);
			this.StepPanels.Add(this.panelStep1);
			this.StepPanels.Add(this.panelStep2);
			this.panelSteps.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public JcDataPanelDbConfigurationBase DbConfigurationPanel
		{
			get {return dbConfigurationPanel;}
			set {dbConfigurationPanel = value;}
		}

		public JcConfigCheck ConfigCheck
		{
			get {return configCheck;}
		}

		public void SetConfigCheck(JcConfigCheck configCheck)
		{
			this.configCheck = configCheck;
		}
	}
}
