using System;

public static class Utils
{
    private static readonly string[] signCodes = { "Ari", "Tau", "Gem", "Can", "Leo", "Vir", "Lib", "Sco", "Sag", "Cap", "Aqu", "Pis" };
    private static readonly string[] signNames = { "Bélier", "Taureau", "Gémeaux", "Cancer", "Lion", "Vierge", "Balance", "Scorpion", "Sagittaire", "Capricorne", "Verseau", "Poissons" };
    private static readonly string[] chineseSigns = { "Rat", "Ox", "Tiger", "Rabbit", "Dragon", "Snake", "Horse", "Goat", "Monkey", "Rooster", "Dog", "Pig" };

    /// <summary>
    /// French name of a sign code; an unknown or empty code gives an empty name.
    /// </summary>
    public static string GetSignName(string sign)
    {
        int idx = Array.IndexOf(signCodes, sign);

        return idx < 0 ? "" : signNames[idx];
    }

    /// <summary>
    /// Index of the animal in the Chinese-sign sprite lists; an unknown or empty value gives 0.
    /// </summary>
    public static int GetChineseSignIdx(string chineseSign)
    {
        return Math.Max(0, Array.IndexOf(chineseSigns, chineseSign));
    }
}
