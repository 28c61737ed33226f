/*
 * A non-consumable product whose Consume sets the player's ads-disabled flag; IAPController saves
 * preferences after calling it.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class IAPNoAdsProduct : IAPProductBase
{
    public IAPNoAdsProduct(string id) : base(id)
    {
    }

    public override ProductType ProductType => ProductType.NonConsumable;

    public override void Consume()
    {
        Singleton<UserPreferences>.instance.playerData.adsDisabled_IAP = true;
    }

}
