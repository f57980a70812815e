// Stand-in for UnityEngine.KeyCode (the engine is not here): the keys the code names, with the engine's numbers.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		LeftControl = 306
	}
}
