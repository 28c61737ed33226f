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
	
		
		string localize = iapController.GetProductLocalizedPriceString(productId);
        if(localize != "")
            GetComponent<Text>().text = localize;
    }

}
