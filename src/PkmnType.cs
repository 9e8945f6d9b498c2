/// <summary>
/// Type of a creature or of an attack; see PkmnManager.getSensibility for the multipliers.
/// </summary>
public enum PkmnType
{
    Normal,
    Eau,
    Feu,
    Terre,
    Air
}
