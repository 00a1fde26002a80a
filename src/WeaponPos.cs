/*
 * Moves the weapon holder onto an anchor's position at start and on every frame; only position is
 * copied, not rotation.
 */
using UnityEngine;

public class WeaponPos : MonoBehaviour
{
    [SerializeField]
    Transform weaponSystem;
    [SerializeField]
    private Transform weaponPosition;

    
    void Start()
    {
        weaponSystem.position = weaponPosition.position;
    }

    void Update()
    {
        weaponSystem.position = weaponPosition.position;
    }
}
