// Stand-in for the SunnyUI controls package (not served): a plain form and its warning dialog.
using System.Windows.Forms;

namespace Sunny.UI;

public class UIForm : Form
{
    public void ShowWarningDialog(string message, bool showMask) =>
        MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
}
