namespace IXVEVO.UtilsLib.Diagnostics
{
	public class Debug
	{
		/// <summary>
		/// Writes the message to the debug output
		/// </summary>
		public static void WriteLine(string message)
		{
			// System.Diagnostics.Debug calls are dropped when this library is compiled without
			// DEBUG.
			System.Diagnostics.Debug.WriteLine(message);
		}
	}
}
