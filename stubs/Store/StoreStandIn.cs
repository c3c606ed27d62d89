// Stand-in for the app store behind the game's purchase manager: answers unpaid unless a test has made it pay.
using System.Collections.Generic;

public static class StoreStandIn
{
    public class Request
    {
        public string ProductId;
        public bool Paid;
    }

    /// <summary>Every purchase asked for, in order, with the answer given.</summary>
    public static readonly List<Request> Requests = new List<Request>();

    private static int paidPurchasesPending;

    /// <summary>For tests only: the next purchase is paid (each call pays one more).</summary>
    public static void PayNextPurchase()
    {
        paidPurchasesPending++;
    }

    /// <summary>Asks the store for a product; true only when a test's own call made this purchase pay.</summary>
    public static bool Purchase(string productId)
    {
        bool paid = paidPurchasesPending > 0;
        if (paid) paidPurchasesPending--;
        Requests.Add(new Request { ProductId = productId, Paid = paid });
        return paid;
    }

    /// <summary>For tests only: forgets the requests and every pay setting.</summary>
    public static void Reset()
    {
        Requests.Clear();
        paidPurchasesPending = 0;
    }
}
