// Stand-in for UnityEngine.Material (the engine is not here): a shader and its named properties (colours,
// floats, vectors); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();

		// The built-in shaders start with a white main colour
		public Material(Shader shader) { this.shader = shader; props["_Color"] = Color.white; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (var p in source.props) props[p.Key] = p.Value;
		}

		public Shader shader { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public bool HasProperty(string name) => props.ContainsKey(name);
		public void SetColor(string name, Color value) => props[name] = value;
		public Color GetColor(string name) => props.TryGetValue(name, out object v) && v is Color c ? c : default;
		public void SetFloat(string name, float value) => props[name] = value;
		public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public void SetVector(string name, Vector4 value) => props[name] = value;
	}
}
