/*
 * An editor-created asset holding a weapon's index and the name shown during selection.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon", menuName = "Scriptable Objects/Weapon")]
public class Weapon : ScriptableObject
{
    public int weaponIndex;
    public string weaponName;
}
