/*
 * Small modal dialog that collects one masked password and exposes it through the Password
 * property after the dialog closes.
 */
using System.Windows.Forms;

namespace EmployeeScreenMonitor.Setup;

internal sealed class PasswordForm : Form
{
    /// <summary>
    /// Reads the text box directly, so it returns the typed text regardless of which button closed
    /// the dialog.
    /// </summary>
    public string Password => _password.Text;
    private readonly TextBox _password = new() { UseSystemPasswordChar = true };
    public PasswordForm()
    {
        Text = "打开高级设置"; StartPosition = FormStartPosition.CenterParent; FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = false; MinimizeBox = false; ClientSize = new(360, 135);
        var label = new Label { Text = "请输入高级设置密码：", AutoSize = true, Location = new(20, 20) };
        _password.Location = new(20, 48); _password.Width = 320;
        // Each button's DialogResult closes the dialog with that result, and AcceptButton and
        // CancelButton map Enter and Esc onto them.
        var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new(180, 88), Width = 75 }; var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new(265, 88), Width = 75 };
        Controls.AddRange(new Control[] { label, _password, ok, cancel }); AcceptButton = ok; CancelButton = cancel;
    }
}
