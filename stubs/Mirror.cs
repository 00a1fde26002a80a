// Stand-in for Mirror in host mode, not Mirror's code: this one process is server and client, so a
// [Command] and a [ClientRpc] run here at once when called, and the host marks the player it owns.
using UnityEngine;

namespace Mirror
{
    public class CommandAttribute : Attribute
    {
        public bool requiresAuthority;
    }

    public class ClientRpcAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour { }

    public class NetworkIdentity : Component
    {
        public bool isLocalPlayer;
    }
}
