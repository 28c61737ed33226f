/*
 * Defines a product by its string ID and Unity purchasing ProductType, plus a Consume action.
 */
using UnityEngine.Purchasing;

public interface IAPProduct {
    string ID { get; }
    ProductType ProductType { get; }
    void Consume();
}
