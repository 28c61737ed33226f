/*
 * On Start, shows the store's localized price for productId in the attached Text, and keeps the
 * existing text if no controller or price exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetLocalizedPrice : MonoBehaviour
{

	public string productId;
    
    void Start()
    {
		
		IAPController iapController = FindObjectOfType<IAPController>();
		if(iapController == null)
		{
			return;
		}
	
		
		string localizedPrice = iapController.GetProductLocalizedPriceString(productId);
        if(localizedPrice != "")
            GetComponent<Text>().text = localizedPrice;
    }

}
