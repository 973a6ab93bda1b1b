/*
 * Asks the player to confirm a reset and, if they agree, moves the current player to a fixed world
 * position. Both movement components are turned off before the move and back on after it, with
 * short waits in between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Paroxe.PdfRenderer;
using UnityEngine.UI;
public class IamStuckHelper : MonoBehaviour
{
    public void AskToTP()
    {
        // ImStuck is passed as the callback that runs when the player confirms.
        NotificationSystem.instance.ShowConfirmDialog(ImStuck, "Balik Ke Posisi Semula?","Apakah kamu nyangkut / tenggelam ke dasar dunia / tersesat?,klik Ya untuk balik ke posisi semula");
    }

    void ImStuck()
    {
        StartCoroutine(waitToBackToSpawn());
    }
    IEnumerator waitToBackToSpawn()
    {
        Debug.Log("TP");
        // The CharacterController is disabled before the position is written because, while
        // enabled, it can override a direct transform change.
        GameManager._instace._currentPlayer.gameObject.GetComponent<PlayerCharacterController>().enabled = false;
        GameManager._instace._currentPlayer.gameObject.GetComponent<CharacterController>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        GameManager._instace._currentPlayer.gameObject.transform.position = new Vector3(-28.34f, 5.02f, 2.22f);
        yield return new WaitForSeconds(0.2f);
        GameManager._instace._currentPlayer.gameObject.GetComponent<PlayerCharacterController>().enabled = true;
        GameManager._instace._currentPlayer.gameObject.GetComponent<CharacterController>().enabled = true;
    }
}
