// Stands in for Windows Runtime's ValueSet, which only Windows has: string keys to object values.
using System.Collections.Generic;

namespace Windows.Foundation.Collections
{
	/// <summary>
	/// Takes values of any type here, while the Windows Runtime ValueSet takes only its
	/// serializable types.
	/// </summary>
	public class ValueSet : Dictionary<string, object>
	{
	}
}
