/*
 * Works like the primary picker but for secondary weapons. The index is saved as secondaryIndex,
 * which WeaponSystem reads when spawning the second weapon, and then the Room scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SecondaryChanger : MonoBehaviour
{
    [SerializeField] private ScriptableObject[] scriptableObjects;
    [SerializeField] private WeaponDisplay weaponDisplay;
    int secondaryIndex;

    private void Awake()
    {
        ChangeSriptableObject(0);
    }
    public void ChangeSriptableObject(int _change)
    {
        secondaryIndex += _change;

        if (secondaryIndex < 0)
        {
            secondaryIndex = scriptableObjects.Length - 1;
        }
        else if (secondaryIndex > scriptableObjects.Length - 1)
        {
            secondaryIndex = 0;
        }

        if (weaponDisplay != null)
        {
            weaponDisplay.DisplayWeapon((Weapon)scriptableObjects[secondaryIndex]);
        }
    }

    public void JoinLobby()
    {
        SceneManager.LoadScene("Room");
        // A single-mode LoadScene finishes in a later frame, so this save still runs before the
        // scene switches.
        PlayerPrefs.SetInt("secondaryIndex", secondaryIndex);
        Debug.Log(secondaryIndex);
    }
}
