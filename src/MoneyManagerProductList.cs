/// <summary>
/// Two-way lookup between IAPProduct values and store id strings. The store managers use it to send
/// ids to a store and to map ids from store callbacks back to products.
/// </summary>
public class MoneyManagerProductList
{
	private System.Collections.Generic.Dictionary<IAPProduct, string> products;
	
	/// <summary>
	/// Pairs the arrays by index. pValues must be at least as long as pProducts, and a repeated
	/// product makes Dictionary.Add throw.
	/// </summary>
	public MoneyManagerProductList(IAPProduct[] pProducts, string[] pValues)
	{
		products = new System.Collections.Generic.Dictionary<IAPProduct, string>(pProducts.Length);
		for (int i = 0; i < pProducts.Length; i++)
			products.Add(pProducts[i], pValues[i]);
	}
	
	public MoneyManagerProductList(System.Collections.Generic.Dictionary<IAPProduct, string> pProducts)
	{
		// Keeps a reference to the caller's dictionary, so later changes to it also show up here.
		products = pProducts;
	}
	
	public string ValueFromProduct(IAPProduct pProduct)
	{
		string returnValue = null;
		
		if (products.ContainsKey(pProduct))
			returnValue = products[pProduct];
		
		return returnValue;
	}
	
	public IAPProduct ProductFromValue(string pValue)
	{
		IAPProduct returnValue = IAPProduct.None;
		
		// Compares while ignoring case and scans every pair, so if two products share an id the
		// last one enumerated wins; no match leaves IAPProduct.None.
		foreach (System.Collections.Generic.KeyValuePair<IAPProduct, string> pair in products)
		{
			if (string.Compare(pair.Value, pValue, true) == 0)
				returnValue = pair.Key;
		}
		
		return returnValue;
	}

	public System.Collections.Generic.List<IAPProduct> GetProducts()
	{
		System.Collections.Generic.List<IAPProduct> returnValue = new System.Collections.Generic.List<IAPProduct>();
		
		foreach (System.Collections.Generic.KeyValuePair<IAPProduct, string> pair in products)
			returnValue.Add(pair.Key);
		
		return returnValue;
	}
	
	public System.Collections.Generic.List<string> GetProductIds()
	{
		System.Collections.Generic.List<string> returnValue = new System.Collections.Generic.List<string>();
		
		foreach (System.Collections.Generic.KeyValuePair<IAPProduct, string> pair in products)
			returnValue.Add(pair.Value);
		
		return returnValue;
	}
}
