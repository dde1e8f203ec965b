using System.Windows.Forms;

namespace EmployeeScreenMonitor.Setup;

/// <summary>
/// On net48 no generator writes this class, so it is written by hand.
/// </summary>
internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
