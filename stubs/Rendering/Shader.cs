// Stand-in for UnityEngine.Shader (the engine is not here): a named shader; Find hands out one object per name.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		Shader() { }

		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s) || s == null) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}
}
