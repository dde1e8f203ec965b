/*
 * Compile-time defaults for the server address, agent token and advanced-settings password.
 */
namespace EmployeeScreenMonitor.Setup;

internal static class InstallerDefaults
{
    public const string Server = "wss://your-domain.example/ws";
    public const string AgentToken = "";
    public const string AdvancedPassword = "change-this-password";
}
