/*
 * A consumable product: consuming it adds its fixed coin amount to the player's money, and its
 * description is that amount.
 */
using UnityEngine.Purchasing;

public class IAPCoinsProduct : IAPProductBase, IAPProductDescription
{
    private int coins;

    public IAPCoinsProduct(string id, int coins) : base(id) => this.coins = coins;

    public override ProductType ProductType => ProductType.Consumable;

    public override void Consume() => PlayerCurrency.AddMoney(coins);

    public string Description() => coins.ToString();
}
