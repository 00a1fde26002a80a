/*
 * Spawns the primary and secondary prefabs picked in the selection scenes as children and keeps
 * only the selected child active. On the local player it also handles scroll-wheel switching,
 * aiming down sights and hitscan shots that damage a HealthSystem. Remote copies have their camera
 * and canvas turned off.
 */
using UnityEngine;
using Mirror;

public class WeaponSystem : MonoBehaviour
{
    [Header("ADS")]
    [SerializeField] private Vector3 defaultWeaponPosition;
    [SerializeField] private Vector3 ADSWeaponPosition;
    [SerializeField] float lerpSpeed;
    [SerializeField] Camera cam;
    [SerializeField] private Animator animator;
    [Header("Leaning")]
    bool isLeaning;
    public int selectedWeapon = 0;
    RaycastHit playerHit;
    [SerializeField]
    private LayerMask layermask;
    NetworkIdentity parentnetworkidentity;
    [SerializeField]
    private GameObject canvas;
    GameObject[] primary;
    GameObject[] secondary;

    private void Awake()
    {
        // The search starts at the parent itself, so the player's NetworkIdentity must sit on the
        // parent or above it.
        parentnetworkidentity = transform.parent.GetComponentInParent<NetworkIdentity>();
        // The saved selection indices are used directly as indices into these arrays.
        primary = Resources.LoadAll<GameObject>("Primary");
        secondary = Resources.LoadAll<GameObject>("Secondary");

    }


    private void Start()
    {
        Debug.Log(PlayerPrefs.GetInt("primaryIndex"));
        if (!parentnetworkidentity.isLocalPlayer)
        {
            cam.gameObject.SetActive(false);
            canvas.SetActive(false);
        }

        // GetInt returns 0 when the key was never saved, so the first prefab is used.
        Instantiate(primary[PlayerPrefs.GetInt("primaryIndex")], transform);
        Instantiate(secondary[PlayerPrefs.GetInt("secondaryIndex")], transform);
        WeaponSwitch();
    }

    private void Update()
    {
        if (parentnetworkidentity.isLocalPlayer)
        {
            ADS();

            int previousSelectedWeapon = selectedWeapon;

            if (Input.GetAxis("Mouse ScrollWheel") > 0f)
            {
                // Scrolling wraps over the holder's children: with 2 children, scrolling up from 1
                // goes to 0 and scrolling down from 0 goes to 1.
                if (selectedWeapon >= transform.childCount - 1)
                {
                    selectedWeapon = 0;
                }
                else
                {
                    selectedWeapon++;
                }
            }
            if (Input.GetAxis("Mouse ScrollWheel") < 0f)
            {
                if (selectedWeapon <= 0)
                {
                    selectedWeapon = transform.childCount - 1;
                }
                else
                {
                    selectedWeapon--;
                }
            }

            if (previousSelectedWeapon != selectedWeapon)
            {
                WeaponSwitch();
            }

            if (Input.GetMouseButtonDown(0))
            {
                CmdShoot();
            }

        }


    }

    void WeaponSwitch()
    {
        int i = 0;
        foreach (Transform weapon in transform)
        {
            if (i == selectedWeapon)
            {
                weapon.gameObject.SetActive(true);
            }
            else
            {
                weapon.gameObject.SetActive(false);
            }
            i++;
        }
    }

   

    private void CmdShoot()
    {
        // Casts an infinite-range ray from the camera against masked layers only; the hit object
        // must carry a HealthSystem.
        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out playerHit, Mathf.Infinity, layermask))
        {
            Debug.Log("hit a player");
            // Each click deals 5 damage through the server command, which any client may call.
            playerHit.transform.GetComponent<HealthSystem>().CmdSendHealthRpc(5);
        }
    }

    void ADS()
    {
        if (Input.GetMouseButton(1) && !isLeaning)
        {
            // Lerp with t of 1 returns its end value, so the field of view jumps straight to 60
            // while the right button is held and back to 80 otherwise.
            cam.fieldOfView = Mathf.Lerp(80, 60, 1);
            animator.SetBool("ADS", true);
        }
        else
        {
            cam.fieldOfView = Mathf.Lerp(60, 80, 1);
            animator.SetBool("ADS", false);

        }
    }
}
