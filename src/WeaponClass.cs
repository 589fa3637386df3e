/// <summary>
/// Pairs a weapon script with its enabled flag in the weapon list.
/// </summary>
[System.Serializable()]
public class WeaponClass
{
    public Weapon weaponScript;
    public bool enabled;
}
