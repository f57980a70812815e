// Stand-in for DeltaDNA.Params and Product (the SDK is not here): event parameters as a dictionary
// (nested Params are kept as their dictionaries), and a product list in the SDK's event schema.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class Params
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public Params AddParam(string key, object value)
		{
			Params p = value as Params;
			parameters[key] = p != null ? p.AsDictionary() : value;
			return this;
		}

		public Dictionary<string, object> AsDictionary() { return parameters; }
	}

	public class Product : Params
	{
		readonly List<object> virtualCurrencies = new List<object>();

		public Product AddVirtualCurrency(string name, string type, int amount)
		{
			virtualCurrencies.Add(new Dictionary<string, object>
			{
				{ "virtualCurrency", new Dictionary<string, object>
					{
						{ "virtualCurrencyName", name },
						{ "virtualCurrencyType", type },
						{ "virtualCurrencyAmount", amount }
					}
				}
			});
			AddParam("virtualCurrencies", virtualCurrencies);
			return this;
		}
	}
}
