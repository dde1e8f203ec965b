/*
 * Drives SetupForm through its buttons and checks the config file it writes. Each test gets its
 * own config path in a fresh temp folder, which is removed afterwards. Modal windows block the
 * click that opens them, so OnDialogs is queued before the click, and a polling timer answers each
 * new window in turn. The update test runs the form under Application.Run with a guard timer. The
 * last test calls the program's entry point directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using Xunit;

namespace EmployeeScreenMonitor.Setup.Tests;

public sealed class SetupFormTests : IDisposable
{
    private readonly string _configPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "config.json");

    public void Dispose()
    {
        // Deletes the whole unique folder recursively, but only when the config file was written.
        if (File.Exists(_configPath)) Directory.Delete(Path.GetDirectoryName(_configPath)!, true);
    }

    [Fact]
    public void InstallWritesANewConfig()
    {
        using var form = new SetupForm(_configPath, false);
        form.Show();
        // Queued before the click, because PerformClick shows the completion message modally and
        // only the timer can answer it.
        OnDialogs(dialog => dialog.Close());
        Click(form, "安装");

        var config = JsonSerializer.Deserialize<AgentConfig>(File.ReadAllText(_configPath))!;
        Assert.Equal((InstallerDefaults.Server, InstallerDefaults.AgentToken), (config.Server, config.Token));
        Assert.True(Guid.TryParse(config.DeviceId, out _));
    }

    [Fact]
    public void AdvancedSettingsNeedThePasswordAndOnlySaveChangesThem()
    {
        using var form = new SetupForm(_configPath, false);
        form.Show();
        var seeded = new List<string>();
        // Builds a step for the settings window: it records the server and token the form was
        // seeded with, types new values, then presses the named button.
        Action<Form> edit(string button) => dialog =>
        {
            var settings = (AdvancedSettingsForm)dialog; seeded.Add(settings.Server + "|" + settings.AgentToken);
            var boxes = dialog.Controls.OfType<TextBox>().ToArray(); boxes[0].Text = "wss://monitor.example/ws"; boxes[1].Text = "legacy-token";
            Click(dialog, button);
        };
        // One step per expected window: the wrong password, then the window after it, a cancelled
        // edit, a saved edit, and finally the install message. The second step records whether the
        // settings form opened despite the bad password.
        OnDialogs(Password("wrong"), dialog => { seeded.Add(dialog is AdvancedSettingsForm ? "settings" : "warning"); dialog.Close(); }, Password(InstallerDefaults.AdvancedPassword), edit("取消"), Password(InstallerDefaults.AdvancedPassword), edit("保存"), dialog => dialog.Close());
        for (var i = 0; i < 3; i++) Click(form, "高级设置");
        Click(form, "安装");

        var before = InstallerDefaults.Server + "|" + InstallerDefaults.AgentToken;
        // The second seed still equals the defaults, which shows the cancelled edit changed
        // nothing.
        Assert.Equal(new[] { "warning", before, before }, seeded);
        var config = JsonSerializer.Deserialize<AgentConfig>(File.ReadAllText(_configPath))!;
        Assert.Equal(("wss://monitor.example/ws", "legacy-token"), (config.Server, config.Token));
    }

    [Fact]
    public void UpdateInstallsWithoutAClickAndKeepsTheConfig()
    {
        var existing = new AgentConfig("wss://corp.example/ws", "device-7", "FRONT-DESK", "legacy", "org-42", "secret");
        Directory.CreateDirectory(Path.GetDirectoryName(_configPath)!);
        File.WriteAllText(_configPath, JsonSerializer.Serialize(existing));
        // Backdating the file by an hour lets the later write-time check prove the file was
        // rewritten.
        File.SetLastWriteTimeUtc(_configPath, DateTime.UtcNow.AddHours(-1));
        using var form = new SetupForm(_configPath, true);
        // Closes the form after ten seconds, so Application.Run cannot hang if the update path
        // never closes it.
        using var guard = new Timer { Interval = 10000 };
        guard.Tick += (_, _) => form.Close();
        guard.Start();
        Application.Run(form);

        Assert.True(File.GetLastWriteTimeUtc(_configPath) > DateTime.UtcNow.AddMinutes(-1));
        // Record equality compares all six values, so fields the setup window never shows must
        // survive the rewrite.
        Assert.Equal(existing, JsonSerializer.Deserialize<AgentConfig>(File.ReadAllText(_configPath)));
    }

    [Fact]
    public void UpdateWithoutAConfigPathIsRefused()
    {
        var setupFormOpened = false;
        OnDialogs(dialog => { setupFormOpened = Application.OpenForms.OfType<SetupForm>().Any(); dialog.Close(); });
        try
        {
            // Passes --config with no value after it. The run must end with exit code 1 before any
            // SetupForm opens.
            typeof(SetupForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "--UPDATE", "--config" } });
            Assert.Equal(1, Environment.ExitCode);
            Assert.False(setupFormOpened);
        }
        finally { Environment.ExitCode = 0; }
    }

    private static Action<Form> Password(string password) => dialog =>
    {
        dialog.Controls.OfType<TextBox>().Single().Text = password;
        Click(dialog, "确定");
    };

    /// <summary>
    /// Single throws unless exactly one button carries the text.
    /// </summary>
    private static void Click(Form form, string text) => form.Controls.OfType<Button>().Single(button => button.Text == text).PerformClick();

    /// <summary>
    /// Hands each window that opens, in turn, to the next step, as a user at the screen would answer it.
    /// </summary>
    private static void OnDialogs(params Action<Form>[] steps)
    {
        var next = 0; Form? last = null;
        var timer = new Timer { Interval = 100 };
        timer.Tick += (_, _) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
            // Skips ticks with no open window or with the window already answered.
            if (dialog is null || dialog == last) return;
            last = dialog;
            // The timer is disposed just before the last step runs, so it stops once every step is
            // used.
            if (next == steps.Length - 1) timer.Dispose();
            steps[next++](dialog);
        };
        timer.Start();
    }
}
