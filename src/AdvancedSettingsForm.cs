/*
 * Modal dialog that edits a server address and an agent token: the constructor fills both text
 * boxes with the given values, and the Server and AgentToken properties read them back after the
 * dialog closes.
 */
using System.Windows.Forms;
namespace EmployeeScreenMonitor.Setup;

internal sealed class AdvancedSettingsForm : Form
{
    /// <summary>
    /// Reads the text box directly, so it returns whatever was typed whether the dialog ended with
    /// Save or Cancel.
    /// </summary>
    public string Server => _server.Text;
    public string AgentToken => _token.Text;
    private readonly TextBox _server = new();
    /// <summary>
    /// The token box masks its input with the system password character.
    /// </summary>
    private readonly TextBox _token = new() { UseSystemPasswordChar = true };

    public AdvancedSettingsForm(string server, string token)
    {
        Text = "高级设置"; StartPosition = FormStartPosition.CenterParent; FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = MinimizeBox = false; ClientSize = new(520, 205);
        _server.Text = server; _token.Text = token;
        var warning = new Label { Text = "仅管理员或 IT 人员修改以下参数；新安装不需要填写 Agent 令牌。", AutoSize = true, ForeColor = System.Drawing.Color.DarkGoldenrod, Location = new(20, 18) };
        var serverLabel = new Label { Text = "云端 WSS 地址", AutoSize = true, Location = new(20, 57) }; _server.Location = new(145, 53); _server.Width = 345;
        var tokenLabel = new Label { Text = "旧版兼容令牌", AutoSize = true, Location = new(20, 99) }; _token.Location = new(145, 95); _token.Width = 345;
        var ok = new Button { Text = "保存", DialogResult = DialogResult.OK, Location = new(330, 150), Width = 75 }; var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new(415, 150), Width = 75 };
        // Each button's DialogResult closes the modal dialog with that result without a click
        // handler, and AcceptButton and CancelButton bind Enter and Esc to them.
        Controls.AddRange(new Control[] { warning, serverLabel, _server, tokenLabel, _token, ok, cancel }); AcceptButton = ok; CancelButton = cancel;
    }
}
