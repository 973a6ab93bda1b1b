/*
 * After a three-second wait, loads the scene whose name is stored under targetScene in
 * PlayerPrefs, replacing every loaded scene.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(StartLoad());
    }
    IEnumerator StartLoad()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(PlayerPrefs.GetString("targetScene"), LoadSceneMode.Single);
        yield return new WaitForSeconds(3f);
    }
}
