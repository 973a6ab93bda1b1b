/*
 * Teleports the player to preset spots. Each public method starts TeleportPlayer with one position
 * and Euler rotation pair set in the inspector. The coroutine first turns off the player's
 * PlayerCharacterController and CharacterController. After 0.5 seconds it writes the transform's
 * world position and rotation. After another 0.2 seconds it turns both components back on.
 * Teleports are not queued, so overlapping calls run side by side.
 */
using System.Collections;
using UnityEngine;

public class TeleporterHelper : MonoBehaviour
{
    public PlayerRaycast playerRaycast;

    public Vector3 ruang1994Pos;
    public Vector3 panjiPos;
    public Vector3 inbisPos;
    public Vector3 prestasiPos;
    public Vector3 daftarPos;
    public Vector3 internationalPos;

    /// <summary>
    /// Rotations are Euler angles in degrees and go through Quaternion.Euler.
    /// </summary>
    public Vector3
        ruang1998Rot;
    public Vector3 panjiRot;
    public Vector3 inbisRot;
    public Vector3 prestasiRot;
    public Vector3 daftarRot;
    public Vector3 internationalRot;

    public void Ruang1998PosTp()
    {
        StartCoroutine(TeleportPlayer(ruang1994Pos, ruang1998Rot));
    }

    public void PanjiPosTp()
    {
        StartCoroutine(TeleportPlayer(panjiPos, panjiRot));
    }

    public void InbisPosTp()
    {
        StartCoroutine(TeleportPlayer(inbisPos, inbisRot));
    }

    public void PrestasiPosTp()
    {
        StartCoroutine(TeleportPlayer(prestasiPos, prestasiRot));
    }

    public void InterPosTp()
    {
        StartCoroutine(TeleportPlayer(internationalPos, internationalRot));
    }

    public void DaftarKuliahPosTp()
    {
        StartCoroutine(TeleportPlayer(daftarPos, daftarRot));
    }

    IEnumerator TeleportPlayer(Vector3 pos, Vector3 rotation)
    {
        // Turning off the CharacterController stops it from overriding the direct transform writes
        // below, and turning off the controller script stops input from moving the player during
        // the wait.
        playerRaycast.GetComponent<PlayerCharacterController>().enabled = false;
        playerRaycast.GetComponent<CharacterController>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        playerRaycast.transform.position = pos;
        playerRaycast.transform.rotation = Quaternion.Euler(rotation);
        yield return new WaitForSeconds(0.2f);
        playerRaycast.GetComponent<PlayerCharacterController>().enabled = true;
        playerRaycast.GetComponent<CharacterController>().enabled = true;
    }
}
