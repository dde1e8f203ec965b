/*
 * Writes the agent's JSON config for this machine from a small install window. The constructor
 * either loads the config already at the path or builds a fresh one with a new GUID device id, the
 * machine name and the installer defaults. The password-guarded advanced window can replace only
 * the server and token, and only in memory. Install then writes the whole config, indented, to the
 * path. In update mode the install runs as soon as the window is shown.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Windows.Forms;

namespace EmployeeScreenMonitor.Setup;

/// <summary>
/// Starts from the config already at the path, where there is one, so a reinstall keeps the device's identity.
/// </summary>
internal sealed class SetupForm : Form
{
    private static readonly JsonSerializerOptions JsonOptions = new() { WriteIndented = true };
    private readonly string _configPath;
    private AgentConfig _config;

    public SetupForm(string? configPath, bool isUpdate)
    {
        // With no path given, the config goes in an EmployeeScreenMonitor folder under the
        // all-users application data folder.
        _configPath = configPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "EmployeeScreenMonitor", "config.json");
        _config = File.Exists(_configPath) ? JsonSerializer.Deserialize<AgentConfig>(File.ReadAllText(_configPath))! : new(InstallerDefaults.Server, Guid.NewGuid().ToString(), Environment.MachineName, InstallerDefaults.AgentToken);
        Text = "员工屏幕监控 · 安装"; StartPosition = FormStartPosition.CenterScreen; FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = MinimizeBox = false; ClientSize = new(420, 135);
        var prompt = new Label { Text = "点击“安装”，在本机写入员工屏幕监控的配置。", AutoSize = true, Location = new(20, 25) };
        var install = new Button { Text = "安装", Location = new(325, 85), Width = 75 }; var advanced = new Button { Text = "高级设置", Location = new(20, 85), Width = 90 };
        install.Click += (_, _) => { Install(); MessageBox.Show(this, "安装完成。", "员工屏幕监控", MessageBoxButtons.OK, MessageBoxIcon.Information); Close(); };
        advanced.Click += (_, _) => OpenAdvancedSettings();
        Controls.AddRange(new Control[] { prompt, advanced, install }); AcceptButton = install;
        // The agent starts the update with nobody at the screen: install at once, with no message that waits.
        if (isUpdate) Shown += (_, _) => { Install(); Close(); };
    }

    private void OpenAdvancedSettings()
    {
        using var password = new PasswordForm();
        if (password.ShowDialog(this) != DialogResult.OK) return;
        if (password.Password != InstallerDefaults.AdvancedPassword) { MessageBox.Show(this, "密码错误。", "高级设置", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
        using var settings = new AdvancedSettingsForm(_config.Server, _config.Token);
        // Cancelling leaves _config as it was. On save, the with-expression keeps the device id
        // and every other field. Nothing reaches disk until Install runs.
        if (settings.ShowDialog(this) == DialogResult.OK) _config = _config with { Server = settings.Server, Token = settings.AgentToken };
    }

    private void Install()
    {
        // GetFullPath gives a bare file name a directory to create. CreateDirectory does nothing
        // when the folder already exists.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_configPath))!);
        File.WriteAllText(_configPath, JsonSerializer.Serialize(_config, JsonOptions));
    }
}
