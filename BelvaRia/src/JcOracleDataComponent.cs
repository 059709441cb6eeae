/*
 * A JcDataComponent subclass that adds only a designer container of its own. The two constructors
 * differ only in whether the instance registers itself with a supplied container.
 */
using System.Data.OracleClient;
using System.ComponentModel;
using System.Windows.Forms;


namespace BelvaRia
{
	public class JcOracleDataComponent : JcDataComponent
	{

		private System.ComponentModel.Container components=null;
		public JcOracleDataComponent(System.ComponentModel.IContainer container):base()
		{
			// Adding itself lets the supplied container dispose this component along with its
			// other members. A null container throws here.
			container.Add(this);
			InitializeComponent();
		}
		public JcOracleDataComponent() : base()
		{
			InitializeComponent();
		}
        /// <summary>
        /// Disposes the private container only on explicit disposal, then hands on to the base
        /// class.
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
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
