/*
 * Scene buttons call these methods to switch a laser attachment object on or off and to load the
 * Lobby scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WeaponCustomization : MonoBehaviour
{
    
    public bool Laser;
    bool redDotSight;
    bool sniperScope;
    [SerializeField] GameObject LaserObj;
    [SerializeField] GameObject redDotSightTransform;
    [SerializeField] GameObject sniperScopeTransform;
    Transform weaponSystem;

    //loading the lobby scene
    public void LoadGame()
    {
        SceneManager.LoadScene("Lobby");
    }

    public void EnableLaser(bool on)
    {
        // The public flag is kept equal to the laser object's active state.
        Laser = on;
        LaserObj.SetActive(Laser);
    }
}
