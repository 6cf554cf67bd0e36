/*
 * Outcome codes for install steps; the uninstall methods shown return only Completed or Failed.
 */
namespace Torvimex.T4RDock.Services.Installation
{
    public enum InstallResult
    {
        Undefined = 0,
        Completed = 1,
        Failed = 2,
        Canceled = 3
    }
}
