// Stand-in for the Google in-app billing plug-in (not rebuilt): the store has no items and nothing is paid for.
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
	static GoogleIAB instance;

	public static GoogleIAB Instance()
	{
		if (instance == null)
			instance = new GoogleIAB();
		return instance;
	}

	public void Consume(string sku)
	{
		bool had = IAB_Manager.purchases.Remove(sku);
		Debug.Log("IAB consume " + sku + (had ? "" : " (not owned)"));
	}
}

public class IAB_Manager
{
	public static readonly IAB_Manager Instance = new IAB_Manager();

	// The store's items (their skus); the stand-in store is empty.
	public List<string> ItemDetailsList = new List<string>();

	// Skus owned; only recordPurchase adds to it.
	internal static List<string> purchases = new List<string>();

	// For tests only: records a purchase of sku.
	public static void recordPurchase(string sku)
	{
		purchases.Add(sku);
	}

	public static bool boughtOneThing()
	{
		return purchases.Count > 0;
	}
}
