/// <summary>
/// The game state that outlives scene loads.
/// </summary>
public class Infos
{
    private static Infos instance;

    public bool reincarnation = false;
    public bool konami = false;

    public UserInfos userInfos;
    /// <summary>
    /// Birth data of the Zen master, whose creatures come from it; after a duel it becomes the
    /// player's former data.
    /// </summary>
    public UserInfos userQui = new UserInfos { name = "Serein", day = 1, month = 1, year = 2000, hour = 12, minute = 0, city = "Paris", country = "FR" };

    public AstrologyInfos astrologyInfos = new AstrologyInfos();
    public AstrologyInfos astrologyQui = new AstrologyInfos();

    /// <summary>
    /// Max HP bonus of each creature, by its index in PkmnManager's list.
    /// </summary>
    public int[] bonus = new int[12];

    public static Infos GetInstance()
    {
        if (instance == null)
        {
            instance = new Infos();
        }

        return instance;
    }
}
