// The app store stand-in's catalogue: the price of each product it sells.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	static class Catalogue
	{
		internal struct Price
		{
			public decimal amount;
			public string currency;
			public string text;
		}

		internal static readonly Dictionary<string, Price> Prices = new Dictionary<string, Price>
		{
			{ "unlockfullgame", new Price { amount = 2.99m, currency = "USD", text = "$2.99" } },
			{ "pack20hints", new Price { amount = 0.99m, currency = "USD", text = "$0.99" } },
		};
	}
}
