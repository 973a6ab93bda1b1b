/*
 * The server copies the connected client count into a synced variable each physics step, and
 * clients write that value into TextCount every frame.
 */
using FishNet.Managing;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using TMPro;

public class PlayerCounter : NetworkBehaviour
{
    [SyncVar]private int PlayerCount;
    public TextMeshProUGUI TextCount;

    [Server]
    private void FixedUpdate()
    {
        PlayerCount = base.ServerManager.Clients.Count;


    }

    [Client]
    private void Update()
    {
        TextCount.text = PlayerCount.ToString();
    }
}
