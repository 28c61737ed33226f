/*
 * On Start, writes a product's description into the required Text, but only when a controller
 * exists and the product implements IAPProductDescription.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UI_IAPDescription : MonoBehaviour
{

    public string productId = "";
    // Use this for initialization
    void Start()
    {
        IAPController iapController = FindObjectOfType<IAPController>();

        if(iapController == null)
        {
            return;
        }

        // The cast gives null for a product that is missing or lacks a description, and then the
        // text stays unchanged.
        var product = iapController.GetProduct(productId) as IAPProductDescription;

        if(product != null)
        {
            GetComponent<Text>().text = product.Description();
        }
    }
}
