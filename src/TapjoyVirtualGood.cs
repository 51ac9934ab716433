/*
 * Plain data records for a virtual good and its type and value attribute pairs; attributes is an
 * untyped ArrayList, so readers must cast its elements.
 */
using System.Collections;


public struct TapjoyVirtualGood {
	public string name;
	public string type;
	public string storeItemID;
	public string description;
	public int price;
	public string dataURL;
	public string imageURL;
	public int owned;
	public string thumbURL;
	public string productID;
	public ArrayList attributes;
}

public struct TapjoyVirtualGoodAttribute {
	public string type;
	public string value;
}
