/// <summary>
/// Declares a single method that returns a description as a string.
/// </summary>
public interface IAPProductDescription {
    string Description();
}
