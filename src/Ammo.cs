[System.Serializable()]
public class Ammo
{
    public int maxInHolder;
    public int currentAmmoInHolder;
    public int holders;

    public void incAmmo(int amount) => currentAmmoInHolder += amount;

    public void addHolder(int count) => holders += count;

    // A weapon can still fire, or reload from a spare holder.
    public bool isEnoughAmmo() => currentAmmoInHolder > 0 || holders > 0;
}
