/*
 * Serializable data holder for one creature: a name, a short sign, a type and three named attacks.
 * The first attack has a fixed name and the Normal type, and the constructor gives the other two
 * attacks the creature's own type.
 */
using UnityEngine;

[System.Serializable]
public class Pkmn
{
    public string name;
    public string signShort;

    public PkmnType type;
    public string atk1_name = "Trempette";
    public PkmnType atk1_type = PkmnType.Normal;

    public string atk2_name;
    public PkmnType atk2_type;

    public string atk3_name;
    public PkmnType atk3_type;

    public Pkmn (string name, string signShort, PkmnType type, string atk2Name, string atk3Name)
    {
        this.name = name;
        this.signShort = signShort;

        this.type = type;

        this.atk2_name = atk2Name;
        // Attacks two and three take the creature's type, so only their names vary between
        // creatures.
        this.atk2_type = type;

        this.atk3_name = atk3Name;
        this.atk3_type = type;
    }
}
