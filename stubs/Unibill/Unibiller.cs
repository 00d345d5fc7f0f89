// Stand-in for the Unibill billing service: a purchase request is recorded and stays unpaid, so
// it grants nothing and no success ever comes back.
using System.Collections.Generic;

public static class Unibiller
{
	/// <summary>Every purchase asked for, in order: product id and developer payload.</summary>
	public static readonly List<KeyValuePair<string, string>> Requests = new List<KeyValuePair<string, string>>();

	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		Requests.Add(new KeyValuePair<string, string>(purchasableId, developerPayload));
	}

	public static void ResetState() { Requests.Clear(); }
}
