/*
 * Shows a weapon asset's name in a UI text field on the selection screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponDisplay : MonoBehaviour
{
    
    [SerializeField] private Text mapName;

    public void DisplayWeapon(Weapon _weapon)
    {
        mapName.text = _weapon.weaponName;
    }
}
