/*
 * Keeps a set of weapons under this object, shows one at a time and feeds ammo pickups into the
 * shown one. Start parents and hides every weapon, then shows the one at activeWeapon if it is
 * enabled. ChangeWeapon and AddAmmoToWeapon both act through activeWeapon. In FPS mode the cursor
 * is locked and hidden.
 */
using UnityEngine;

[System.Serializable()]
[AddComponentMenu("EasyWeapons/WeaponManager ")]
public class WeaponManager : MonoBehaviour
{
    public WeaponClass[] weapons;
    public int activeWeapon;
    public KeyCode fireKey = KeyCode.Mouse0;
    public KeyCode secondaryFireKey = KeyCode.Mouse1;
    public KeyCode reloadKey = KeyCode.R;

    public bool isFPS = true;


    void Start()
    {
        if (weapons.Length > 0)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                weapons[i].weaponScript.getGameObject().transform.parent = gameObject.transform;
                weapons[i].weaponScript.getGameObject().SetActive(false);
            }

            // activeWeapon must already index into weapons here, and it is shown only if its entry
            // is enabled.
            if (weapons[activeWeapon].enabled)
                weapons[activeWeapon].weaponScript.getGameObject().SetActive(true);
        }
        else
            Debug.Log("There are no weapons attached to WeaponManager. Please check object: " + gameObject.name);

        if (isFPS) {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

    }


    void Update()
    {

    }

    public void ChangeWeapon(int weaponIndex)
    {
        // Switches only when the target is enabled, not already shown and has enough ammo;
        // otherwise the current weapon stays.
        if (weapons[weaponIndex].enabled && !weapons[weaponIndex].weaponScript.getGameObject().activeSelf && weapons[weaponIndex].weaponScript.ammo.isEnoughAmmo())
        {
            weapons[activeWeapon].weaponScript.getGameObject().SetActive(false);
            activeWeapon = weaponIndex;
            weapons[activeWeapon].weaponScript.getGameObject().SetActive(true);
        }

    }

    public void AddAmmoToWeapon(int ammoAmount)
    {
        // Space left in the current holder; for example, with maxInHolder 30 and 10 loaded, this
        // is 20.
        int addToHolder = weapons[activeWeapon].weaponScript.ammo.maxInHolder - weapons[activeWeapon].weaponScript.ammo.currentAmmoInHolder;

        if (ammoAmount <= addToHolder)
            weapons[activeWeapon].weaponScript.ammo.incAmmo(ammoAmount);
        else
        {
            weapons[activeWeapon].weaponScript.ammo.incAmmo(addToHolder);
            // Continuing the example with 75 picked up: 20 fill the holder, leaving 55.
            ammoAmount -= addToHolder;

            // Only whole holders are added: 55 / 30 gives one holder, and the remaining 25 are not
            // added anywhere.
            if (ammoAmount >= weapons[activeWeapon].weaponScript.ammo.maxInHolder)
                weapons[activeWeapon].weaponScript.ammo.addHolder(ammoAmount / weapons[activeWeapon].weaponScript.ammo.maxInHolder);

        }
    }

    public void EnableWeapon(int weaponID)
    {
        // This only sets the enabled flag; the weapon stays hidden until ChangeWeapon selects it.
        if (weapons.Length > weaponID)
            weapons[weaponID].enabled = true;

    }
}
