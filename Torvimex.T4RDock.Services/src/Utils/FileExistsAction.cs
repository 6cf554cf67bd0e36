/*
 * Five named choices for handling a file that already exists; no behavior is attached here.
 */
namespace Torvimex.T4RDock.Services.Utils
{
    public enum FileExistsAction
    {
        None,
        Delete,
        DeleteOrAddIndex,
        RemoveOlderLines,
        AddIndex
    }
}
