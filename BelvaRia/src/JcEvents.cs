/*
 * Declares the event handler delegate types for grid, grid column, data class, filter, menu,
 * wizard step and message events; each takes the sender and a matching event argument object.
 */
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace BelvaRia
{
    #region Überschreibbare Listen-Maske

    public delegate void JcDbGridEventHandler(object sender, JcDbGridEventArgs e);
    public delegate void JcDbGridColEventHandler(object sender, JcDbGridColEventArgs e);
    public delegate void JcDataClassEventHandler(object sender, JcDataClassEventArgs e);
    public delegate void JcFilterEventHandler(object sender, JcFilterEventArgs e);

    #endregion

    #region ToolMenu

    public delegate void MenuEventHandler(object sender, MenuEventArgs e);

    #endregion

    #region ToolWizard
    public delegate void JcWizardStepEventHandler(object sender, JcWizardStepEventArgs e);
    #endregion

    public delegate void JcMessageEventHandler(object sender, JcMessageEventArgs e);

}
