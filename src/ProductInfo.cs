using UnityEngine;

/// <summary>
/// A product as the app store lists it.
/// </summary>
public class ProductInfo
{
    public string productIdentifier;
    public string formattedPrice;
}
