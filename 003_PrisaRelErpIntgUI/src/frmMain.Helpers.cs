/*
 * Sets and clears the status-bar label that the main form's longer steps use to report progress.
 */
using System.Windows.Forms;

namespace PrisaRel.ErpIntg.UI
{
    partial class frmMain
    {
        private void SetStatusText(string message)
        {
            lblStatus.Text = message;
        }

        private void ClearStatusText()
        {
            lblStatus.Text = "";
        }
    }
}
