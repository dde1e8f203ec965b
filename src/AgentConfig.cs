/*
 * Immutable record holding the agent's server, device identity and credentials for
 * System.Text.Json serialization.
 */
using System.Text.Json.Serialization;

namespace EmployeeScreenMonitor.Setup;

/// <summary>
/// WhenWritingDefault skips Token and DeviceSecret only when null; their empty-string defaults are
/// still written.
/// </summary>
internal sealed record AgentConfig(
    string Server,
    string DeviceId,
    string DeviceName,
    [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)] string Token = "",
    string OrganizationId = "",
    [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)] string DeviceSecret = "");
