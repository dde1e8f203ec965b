/*
 * The same three constants under a separate class name, with values identical to
 * InstallerDefaults.
 */
namespace EmployeeScreenMonitor.Setup;

internal static class InstallerDefaultsExample
{
    public const string Server = "wss://your-domain.example/ws";
    public const string AgentToken = "";
    public const string AdvancedPassword = "change-this-password";
}
