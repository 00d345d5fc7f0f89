// Stand-in for the Unibill billing service: a purchase request is recorded and stays unpaid, so
// it grants nothing and no success ever comes back. Only a test's own call (MarkPaid) may mark
// a request paid; the game never calls it.
using System.Collections.Generic;

public static class Unibiller
{
	/// <summary>Every purchase asked for, in order: product id and developer payload.</summary>
	public static readonly List<KeyValuePair<string, string>> Requests = new List<KeyValuePair<string, string>>();
	static readonly List<string> paid = new List<string>();

	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		Requests.Add(new KeyValuePair<string, string>(purchasableId, developerPayload));
	}

	/// <summary>For tests only: marks a requested product paid. False if it was never requested.</summary>
	public static bool MarkPaid(string purchasableId)
	{
		if (!Requests.Exists(r => r.Key == purchasableId)) return false;
		paid.Add(purchasableId);
		return true;
	}

	public static bool IsPaid(string purchasableId) { return paid.Contains(purchasableId); }

	public static void ResetState() { Requests.Clear(); paid.Clear(); }
}
