/*
 * On Awake, sets Tugboat as the client transport of the Multipass on this object, and replaces it
 * with Bayou when forceWebGL is checked.
 */
using FishNet.Managing;
using FishNet.Transporting;
using FishNet.Transporting.Bayou;
using FishNet.Transporting.Multipass;
using FishNet.Transporting.Tugboat;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransportAutoDetect : MonoBehaviour
{
    public bool forceWebGL;
    void Awake()
    {
        var mp = GetComponent<Multipass>();
        mp.SetClientTransport<Tugboat>();
        if (forceWebGL)
            mp.SetClientTransport<Bayou>();

    }

}
