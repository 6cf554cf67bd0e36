/*
 * Contract for showing captioned text, split into error messages and ordinary messages.
 */
namespace Torvimex.T4RDock.Services
{
    public interface IMessageService
    {
        void ShowError(string text, string caption);
        void ShowMessage(string text, string caption);
    }
}
