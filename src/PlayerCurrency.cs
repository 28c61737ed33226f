/// <summary>
/// Adds to the saved money; a negative amount subtracts, and nothing caps the total.
/// </summary>
public static class PlayerCurrency
{
    public static void AddMoney(int amount) => Singleton<UserPreferences>.instance.playerData.money += amount;
}
