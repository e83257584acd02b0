/// <summary>
/// Holder of the game's callback types. It shadows System.Delegate in the global namespace.
/// </summary>
public class Delegate
{
	/// <summary>
	/// Called with the result once a cash change has been answered.
	/// </summary>
	public delegate void CashUpdateDelegate( int result );
}
