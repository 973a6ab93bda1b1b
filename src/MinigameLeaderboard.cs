/*
 * Shows a minigame leaderboard. GetLeaderboard clears the own-score row, disables controls, opens
 * the ranking canvas and starts FetchTopScores, which downloads the top list and fills prepared
 * row objects in order. For each listed user it also requests the player's own hiscore with the
 * saved token; that fills a separate row and heading only on a matching result. CloseLeaderboard
 * restores controls and hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Proyecto26;
using System.Collections.Generic;
using System.Collections;
using System;

public class MinigameLeaderboard : MonoBehaviour
{

    public GameObject rangkingCanvas;
    public GameObject ownHiscore;
    public GameObject loadingText;
    public GameObject leaderboardpanel;
    public List<GameObject> prefabLeaderboard;

    private RequestHelper currentRequest;

    public void GetLeaderboard()
    {
        // The heading is a Text component on the own-score row's grandparent. It is blanked so an
        // earlier "Your Score" does not show before the fetch returns.
        ownHiscore.transform.parent.parent.GetComponent<Text>().text = "";
        ownHiscore.gameObject.SetActive(false);
        GameManager._instace.DisableLikeGalery();
        rangkingCanvas.gameObject.SetActive(true);
        StartCoroutine(FetchTopScores());
    }

    public void GetOwnHiScore()
    {
        // Without AuthManager the own-score row stays hidden.
        if (AuthManager.instance == null)
        {
            return;
        }
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + AuthManager.instance.domainSetting.GetHiScoreUrl,

            SimpleForm = new Dictionary<string, string>
            {
                {"login_token", PlayerPrefs.GetString("token", "") }
            },
        };


        RestClient
        .Post<HiScoreResponse>(currentRequest)
        .Then(res =>
        {
            if (res.result.Equals("succes") || res.result == "succes")
            {
                ownHiscore.gameObject.SetActive(true);
                ownHiscore.transform.GetChild(0).GetComponent<Text>().text = AuthManager.instance.username;
                ownHiscore.transform.GetChild(1).GetComponent<Text>().text = res.score.ToString();
                ownHiscore.transform.parent.parent.GetComponent<Text>().text = "Your Score";
            }
        })
        .Catch(err =>
        {

            Debug.Log("Error" + err.Message);
        });
    }


    /// <summary>
    /// JsonUtility maps these field names directly to the JSON keys username and score.
    /// </summary>
    [Serializable]
    private class ScoreData
    {
        public string username;
        public int score;
    }

    [Serializable]
    private class ScoreListResponse
    {
        public string result;
        public List<ScoreData> data;
    }



    public void CloseLeaderboard()
    {
        GameManager._instace.EnableControll();
        rangkingCanvas.gameObject.SetActive(false);
    }

    private IEnumerator FetchTopScores()
    {
        leaderboardpanel.gameObject.SetActive(false);
        loadingText.gameObject.SetActive(true);

        UnityWebRequest www = UnityWebRequest.Get("https://campusverse.example/play/api/getminigameleaderboard.php");
        yield return www.SendWebRequest();

        // On a failed request only the loading text is hidden; the leaderboard panel stays hidden.
        if (www.isNetworkError || www.isHttpError)
        {
            loadingText.gameObject.SetActive(false);
            Debug.LogError("Gagal menghubungi server: " + www.error);
        }
        else
        {
            var response = JsonUtility.FromJson<ScoreListResponse>(www.downloadHandler.text);

            if (response != null && response.result == "success")
            {
                leaderboardpanel.gameObject.SetActive(true);
                var topUsers = response.data;

                loadingText.gameObject.SetActive(false);

                int counter = 0;
                // All rows are hidden first and then one is shown per user, in order. Rows are
                // indexed by counter, so the response must not list more users than
                // prefabLeaderboard holds.
                foreach (GameObject i in prefabLeaderboard)
                {
                    i.gameObject.SetActive(false);
                }
                foreach (var user in topUsers)
                {
                    prefabLeaderboard[counter].gameObject.SetActive(true);

                    prefabLeaderboard[counter].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (counter + 1).ToString();
                    // Names longer than 15 characters are cut to their first 15.
                    if (user.username.Length > 15)
                    {
                        user.username = user.username.Substring(0, 15);
                    }
                    prefabLeaderboard[counter].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = user.username;
                    prefabLeaderboard[counter].transform.GetChild(1).GetChild(1).GetComponent<Text>().text = user.score.ToString();

                    // This runs once per listed user, so ten users send ten own-score requests.
                    GetOwnHiScore();
                    counter++;
                }

            }
            else
            {
                loadingText.gameObject.SetActive(false);
                Debug.LogError("Gagal mengambil data 10 besar.");
            }
        }
        // The request is disposed after both the error branch and the success branch.
        www.Dispose();
    }
}
