// Plain stand-in for the billing service: nothing is sold. Every purchase is answered unpaid through
// OnPurchaseEnded; only a test's own call to PayForTests makes it answer paid.
using System;
using UnityEngine;

public class InAppPurchaseManager
{
    public static InAppPurchaseManager instance = new InAppPurchaseManager();

    public event Action<bool, string> OnPurchaseEnded;

    private bool m_pays;

    public void PayForTests(bool pays) { m_pays = pays; }

    public void Purchase(string productId)
    {
        Debug.Log("Billing: " + productId + (m_pays ? " paid" : " not paid"));
        if (OnPurchaseEnded != null) OnPurchaseEnded(m_pays, productId);
    }
}
