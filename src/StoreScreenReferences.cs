/*
 * Holds the store prefab's scene references, set in the editor. StoreScreenManager finds this
 * component by child name after instantiating the prefab and passes it to the GUI and unlock
 * managers. Both item lists are read at the same 1-based item index minus one, so their order must
 * match.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreScreenReferences : MonoBehaviour
{
	public CustomButton backButton;
	public Transform selectedItemTarget;
	public List<StoreBuyableItem> storeBuyables;
	public List<CustomButton> storeBuyablesButtons;
	public CustomButton buyButton;
	public CustomButton okButton;
	public CustomButton noButton;
	public UIAnchor anchor;
	public Transform anchorPosition;
	public UIPanel panel;
	public UIPanel storeItemBuyPanel;
	public UIScrollView storeItemScrollView;
	public UIWrapContent wrap;
	public UILabel itemPriceLabel;
	public UILabel coinsLabel;
	public UILabel revivePotsLabel;
	public UILabel itemDescriptionLabel;

	public StoreScreenReferences()
	{
	}
}
