/*
 * Entry point that parses the command-line flags and opens the setup window, but refuses an update
 * run that lacks a config path.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace EmployeeScreenMonitor.Setup;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        ApplicationConfiguration.Initialize();
        // Matching ignores case and position, so "--UPDATE" anywhere in the arguments counts.
        var isUpdate = args.Any(argument => string.Equals(argument, "--update", StringComparison.OrdinalIgnoreCase));
        var configPath = ReadOption(args, "--config");
        // An update without --config shows a warning and exits with code 1 instead of opening the
        // form.
        if (isUpdate && string.IsNullOrWhiteSpace(configPath))
        {
            MessageBox.Show("自动更新缺少原有配置，未执行安装。", "员工屏幕监控 · 更新失败", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Environment.ExitCode = 1;
            return;
        }
        Application.Run(new SetupForm(configPath, isUpdate));
    }

    private static string? ReadOption(string[] args, string name)
    {
        // The loop stops one short of the end, so a trailing "--config" with no value returns
        // null; ["--config","a.json"] yields "a.json".
        for (var index = 0; index < args.Length - 1; index++)
            if (string.Equals(args[index], name, StringComparison.OrdinalIgnoreCase))
                return args[index + 1];
        return null;
    }
}
