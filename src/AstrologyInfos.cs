/// <summary>
/// Reply of the astrology service. sun, moon and first_house (the ascendant) hold sign codes
/// (Ari, Tau, ... Pis); chinese_sign holds the animal (Rat, Ox, ... Pig).
/// </summary>
[System.Serializable]
public class AstrologyInfos
{
    public string sun;
    public string moon;
    public string first_house;
    public string chinese_sign;
}
