/*
 * Cycles through weapon assets with wrap-around and shows the current one's name. On joining, it
 * saves the index as primaryIndex and moves to the secondary selection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrimaryChanger : MonoBehaviour
{
    [SerializeField] private ScriptableObject[] scriptableObjects;
    [SerializeField] private WeaponDisplay weaponDisplay;
    int currentIndex;

    private void Awake()
    {
        ChangeSriptableObject(0);
    }

    public void ChangeSriptableObject(int _change)
    {
        currentIndex += _change;

        // With 3 entries, stepping -1 from 0 gives 2 and stepping +1 from 2 gives 0.
        if (currentIndex < 0)
        {
            currentIndex = scriptableObjects.Length - 1;
        }
        else if (currentIndex > scriptableObjects.Length - 1)
        {
            currentIndex = 0;
        }

        if (weaponDisplay != null)
        {
            // Each entry must be a Weapon, or this cast throws.
            weaponDisplay.DisplayWeapon((Weapon)scriptableObjects[currentIndex]);
        }
    }

    
    public void JoinLobby()
    {
        SceneManager.LoadScene("SecondarySelect");
        PlayerPrefs.SetInt("primaryIndex", currentIndex);
        Debug.Log(currentIndex);
    }
}
