/*
 * Stores the product ID for subclasses, which supply the product type and what consuming it does.
 */
using UnityEngine.Purchasing;

public abstract class IAPProductBase : IAPProduct
{
    private string id;

    protected IAPProductBase(string id) => this.id = id;

    public string ID { get => id; }
    public abstract ProductType ProductType { get; }
    public abstract void Consume();
}
