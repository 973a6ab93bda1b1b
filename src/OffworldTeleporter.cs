using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OffworldTeleporter : MonoBehaviour
{
    public GameObject targtet;
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Detect1");
        if (other.CompareTag("Player"))
        {
            Debug.Log("Detect2");
            StartCoroutine(TeleportPlayer(targtet.transform.position, other.gameObject));
        }
    }
    IEnumerator TeleportPlayer(Vector3 pos, GameObject target)
    {
        Debug.Log("TP");
        //menghilangkan controll player agar tidak di muat di map lama
        target.GetComponent<PlayerCharacterController>().enabled = false;
        target.GetComponent<CharacterController>().enabled = false;

        yield return new WaitForSeconds(0.5f);

        //setelah di muat di map baru nyalakan lagi controll nya
        target.transform.position = pos;

        yield return new WaitForSeconds(0.2f);
        target.GetComponent<PlayerCharacterController>().enabled = true;
        target.GetComponent<CharacterController>().enabled = true;
    }
}
