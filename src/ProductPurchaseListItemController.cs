/*
 * Reports a click on this item to BillingManager as a purchase attempt for productId.
 */
using UnityEngine;

class ProductPurchaseListItemController : MonoBehaviour
{

    public string productId;

    public void onClicked()
    {
        BillingManager.FireOnProductPurchaseAttempted(productId);
    }
}
