/// <summary>
/// Birth data typed in the questionnaire, sent as JSON to the astrology service. month is 1..12.
/// </summary>
[System.Serializable]
public class UserInfos
{
    public string name;
    public int day;
    public int month;
    public int year;
    public int hour;
    public int minute;
    public string city;
    public string country;
}
