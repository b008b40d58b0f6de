// Stand-in for the store's in-app billing (red-crystal packs): every purchase answers unpaid unless a test sets paidForTest.
using System;

public static class Billing
{
	public static bool paidForTest;

	public static void Purchase(string productId, Action<bool> onResult)
	{
		Console.WriteLine("Purchase " + productId + ": " + (paidForTest ? "paid" : "unpaid"));
		onResult(paidForTest);
	}
}
