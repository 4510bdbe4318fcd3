/*
 * Delegate shape taking text and a control, passed to Control.Invoke.
 */
using System.Windows.Forms;

namespace VallaVan.Delegates
{
    public delegate void ControlTextDlg(string text, Control control);
}
