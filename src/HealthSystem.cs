/*
 * Keeps hit points for a networked object: damage sent by any client is subtracted on the server,
 * and the new value is broadcast to every client's text.
 */
using UnityEngine;
using Mirror;
using UnityEngine.UI;

public class HealthSystem : NetworkBehaviour
{

    [SerializeField] private Text healthText;

    [SerializeField] private int health = 50;

    private void Start()
    {
        health = 50;
        healthText.text = health.ToString();
    }

    private void Update()
    {
        if (health == 0)
        {
            Destroy(this.gameObject);
        }
    }


    [Command(requiresAuthority = false)]
    public void CmdSendHealthRpc(int damage)
    {
        // Runs on the server; clients get the result only as text through the RPC below.
        health -= damage;
        RpcUpdateHealth(health);
    }

    [ClientRpc]
    public void RpcUpdateHealth(int updatedHealth)
    {
        healthText.text = updatedHealth.ToString();
    }

}
