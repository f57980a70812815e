// Stand-in for DeltaDNA.GameEvent<T> (the SDK is not here): an event name and its parameters;
// AddParam returns the event itself for chaining.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class GameEvent<T> where T : GameEvent<T>
	{
		public GameEvent(string name)
		{
			Name = name;
			parameters = new Params();
		}

		public string Name { get; private set; }

		public Params parameters { get; private set; }

		public T AddParam(string key, object value)
		{
			parameters.AddParam(key, value);
			return (T)this;
		}

		public Dictionary<string, object> AsDictionary()
		{
			return new Dictionary<string, object> { { "eventName", Name }, { "eventParams", parameters.AsDictionary() } };
		}
	}
}
