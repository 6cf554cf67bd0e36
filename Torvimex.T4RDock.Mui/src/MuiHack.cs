namespace Torvimex.T4RDock.Mui
{
	/// <summary>
	/// Provides a placeholder class for MUI hack implementation.
	/// </summary>
	public class MuiHack
	{
	}
}
