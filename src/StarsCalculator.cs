public static class StarsCalculator
{
    /// <summary>
    /// 3 stars at enemiesToKill, 2 from two thirds of it, 1 from one third, else 0.
    /// </summary>
    public static int CalculateKillingSpreeStars(LevelDataKillingSpreeMode levelData, int enemiesKilled)
    {
        if (enemiesKilled >= levelData.enemiesToKill)
            return 3;
        if (enemiesKilled * 3 >= levelData.enemiesToKill * 2)
            return 2;
        if (enemiesKilled * 3 >= levelData.enemiesToKill)
            return 1;
        return 0;
    }
}
