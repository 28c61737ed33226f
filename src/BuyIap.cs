/*
 * Plays the button sound, then asks the scene's IAPController to buy the named product, logging
 * and stopping if there is none.
 */
using UnityEngine;

public class BuyIap : MonoBehaviour
{
    public void BuyIapRequest(string iapName)
    {
		Singleton<AudioController>.instance.Play("snd_button");
        IAPController iapController = FindObjectOfType<IAPController>();
        if (iapController == null)
        {
            Debug.Log("No IAP Controller");
            return;
        }
        
        iapController.BuyProduct(iapName);
    }
}
