namespace CompilerGenerated
{
	/// <summary>
	/// The callback type the Boo compiler generates for a method without parameters or result.
	/// </summary>
	public delegate void bcl();
}
