/*
 * Runs a timed coin-collecting mini game for a logged-in player. Start shuffles and trims the
 * coins, shows a start countdown and then a game countdown, and at the end uploads the score;
 * without AuthManager it shows a not-logged-in panel instead. score and its double x2 grow through
 * the pickup methods, while tx1 and tx2 grow by 2 on each tick of the two countdowns. All four
 * values are joined with "#", XOR-encoded and posted with the saved token.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using Proyecto26;
using System.Collections.Generic;
using TMPro;
using System;
using System.Text;

public class MiniGame1Controller : MonoBehaviour
{
    public int timerCountdown = 50; // durasi permainan dalam detik
    /// <summary>
    /// The start countdown shows timerStart down to 0. A value of 5 gives six ticks, which adds 12
    /// to tx1.
    /// </summary>
    public int timerStart = 5;
    public bool isend = false;
    /// <summary>
    /// While this is true the game timer does not decrease, but the loop still waits and tx2 still
    /// grows.
    /// </summary>
    public bool ispause;


    // STARTING PANEL
    public GameObject starttingPanel;
    // END PANEL
    public GameObject endPanel;
    public GameObject notLoginPanel;

    public int timerCountdownGame;

    public Transform coinTransformChild;

    public int timerCountdownGamex2;

    public int score;
    /// <summary>
    /// Always score times two, recomputed on each pickup.
    /// </summary>
    public int x2;

    // LEADERBOARD
    public Text textcurent;
    public Text textbest;
    public Text texterror;
    public int hiscore;
    public int tx2;
    public int tx1;

    public TextMeshProUGUI textStarttingCountdown;
    public TextMeshProUGUI textcountdown;
    public TextMeshProUGUI textScore;

    // UPLOADING PANEL
    public GameObject spinnerUploading;
    public GameObject btnretry;
    public GameObject btnplayagain;
    public GameObject btnexit;

    /// <summary>
    /// Shared by the hiscore fetch and the upload; each builds a new request in this field.
    /// </summary>
    private RequestHelper currentRequest;

    public delegate void OnScoreResult(HiScoreResponse e);
    public event OnScoreResult onscoreResult;

    void Start()
    {
        if (AuthManager.instance != null)
        {
            texterror.gameObject.SetActive(false);
            Physics.autoSimulation = true;

            // Three shuffles run here, and Enable50 runs two more before it picks which children
            // to keep.
            AcakPosisi();
            AcakPosisi();
            AcakPosisi();
            Enable50();

            textcountdown.text = "Waktu Tersisa <br>" + KonversiKeMenitDetik(timerCountdown);


            starttingPanel.gameObject.SetActive(true);
            MiniGame1GameManager._instace.DisableControll(false, true);
            StartCoroutine(ContdownStartTheGame());

            GetLastHiScore();
        }
        else
        {
            notLoginPanel.gameObject.SetActive(true);
            MiniGame1GameManager._instace.DisableLikeGalery();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    #region  CoinGame

    public void OnGotCoin()
    {
        // Coins add 100 and diamonds add 500. For example, three coins and one diamond give a
        // score of 800 and an x2 of 1600.
        score = score + 100;
        x2 = score * 2;
        textScore.text = "" + score;
    }

    public void OnGotDiamond()
    {
        score = score + 500;
        x2 = score * 2;
        textScore.text = "" + score;
    }

    /// <summary>
    /// Activates the first 50 children in their shuffled order, and the first 10 of them swap their
    /// first visual child for their second. It then destroys every child that is still inactive.
    /// The transform needs at least 50 children, or GetChild fails. Destroy is deferred until the
    /// end of the frame, so childCount does not change during the loop.
    /// </summary>
    private void Enable50()
    {
        AcakPosisi();
        AcakPosisi();
        for (int i = 0; i < 50; i++)
        {
            coinTransformChild.GetChild(i).gameObject.SetActive(true);
            if (i < 10)
            {
                coinTransformChild.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                coinTransformChild.GetChild(i).GetChild(0).GetChild(1).gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < coinTransformChild.childCount; i++)
        {
            if (!coinTransformChild.GetChild(i).gameObject.activeSelf)
            {
                Destroy(coinTransformChild.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Builds a random permutation of the child indices and then reassigns sibling indices from it,
    /// so the children handled first by Enable50 change from game to game.
    /// </summary>
    public void AcakPosisi()
    {
        int chlildCount = coinTransformChild.childCount;
        int[] indices = new int[chlildCount]; // membuat array index sesuai jumlah anak-anak


        // mengisi array dengan index dari 0 sampai chlildCount-1
        for (int i = 0; i < chlildCount; i++)
        {
            indices[i] = i;
        }

        // melakukan pengocokan menggunakan Fisher-Yates shuffle
        for (int i = 0; i < chlildCount; i++)
        {
            int temp = indices[i];
            // The int overload of Range excludes its maximum, so the swap partner is between i and
            // the last index. For example, with 4 children and i=1, it is 1, 2 or 3.
            int randomIndex = UnityEngine.Random.Range(i, chlildCount);
            indices[i] = indices[randomIndex];
            indices[randomIndex] = temp;
        }
        // mengatur ulang posisi anak-anak berdasarkan hasil pengocokan
        for (int i = 0; i < chlildCount; i++)
        {
            coinTransformChild.GetChild(i).SetSiblingIndex(indices[i]);
        }
    }

    #endregion



    #region Minigamehandler
    // Ambil Hiscore Terakhir
    public void GetLastHiScore()
    {
        // Posts the saved token. A matching result parses the returned score into hiscore; any
        // other result or an error sets hiscore to 0.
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
                hiscore = int.Parse(res.score);
                // At Start score is still 0, so this normally shows the stored best; when called
                // from TrySetHiScore it compares against the final score.
                if (score > hiscore)
                {
                    textbest.text = "Skor Terbaik Baru !";
                }
                else
                {
                    textbest.text = "Skor Terbaik Kamu : " + hiscore.ToString();
                }
            }
            else
            {
                hiscore = 0;
            }
        })
        .Catch(err =>
        {

            Debug.Log("Error" + err.Message);
            hiscore = 0;
        });
    }

    // Mencoba Set Skor terbaru
    public void TrySetHiScore()
    {
        // Refreshes hiscore, hides all three buttons, and shows a green sending message with the
        // spinner while the upload runs.
        GetLastHiScore();
        // TENTUKAN TOMBOL INTERAKSI UI YANG BISA DI KLIK
        btnexit.gameObject.SetActive(false);
        btnplayagain.gameObject.SetActive(false);
        btnretry.gameObject.SetActive(false);
        texterror.gameObject.SetActive(true);
        texterror.color = Color.green; // ini warna hijau
        texterror.text = "Mengirim Skor..";
        // HIDUPKAN ANIMASI UPLOADING

        spinnerUploading.gameObject.SetActive(true);
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + AuthManager.instance.domainSetting.SetHiScoreUrl,

            SimpleForm = new Dictionary<string, string>
            {
                {"login_token", PlayerPrefs.GetString("token", "") },
                {"score", XOREncrypt(score.ToString() +"#"+x2.ToString()+"#"+tx2.ToString()+"#"+tx1.ToString())},
            },
        };
        RestClient
       .Post<ServerResponds>(currentRequest)
       .Then(res =>
       {
           // Success shows only play-again and exit. Failure or a network error shows the red
           // message and only the retry button, which lets the player send again.
           if (res.result.Equals("success") || res.result == "success")
           {
               texterror.gameObject.SetActive(false);
               spinnerUploading.gameObject.SetActive(false);

               btnplayagain.gameObject.SetActive(true); // aktifkan tombol play lagi
               btnexit.gameObject.SetActive(true);
           }
           else
           {
               texterror.color = Color.red; // ini warna merah
               texterror.text = "Gagal Mengirim Skor,Tolong Coba lagi!";
               btnretry.gameObject.SetActive(true);
               spinnerUploading.gameObject.SetActive(false);
           }

       })
       .Catch(err =>
       {
           texterror.color = Color.red; // ini warna merah
           texterror.text = "Gagal Mengirim Skor,Tolong Coba lagi!";
           btnretry.gameObject.SetActive(true);
           spinnerUploading.gameObject.SetActive(false);
       });
    }
    #endregion



    #region Countdown
    // Note Defaultnya 5 detik
    private IEnumerator ContdownStartTheGame()
    {
        // After a first one-second wait, each number appears one second after the previous one.
        // With timerStart 5, "5" shows at about 2 s and "0" at about 7 s, and the panel hides
        // right after "0".
        yield return new WaitForSeconds(1f);
        for (int i = timerStart; i >= 0; i--)
        {
            yield return new WaitForSeconds(1f);

            tx1 = tx1 + 2;
            textStarttingCountdown.text = i.ToString();
        }
        starttingPanel.gameObject.SetActive(false);
        // Setelah Selesai aktifkan kemabli gameManager 
        MiniGame1GameManager._instace.EnableControll();
        // Jika timer sudah kelar
        // Aktifkan Script StartCountdown

        StartCoroutine(StartCountdown());
    }

    private IEnumerator StartCountdown()
    {
        // Because this is a do-while loop, the timer decrements before the first wait, so the
        // display drops to 00:49 at once. With 50 and no pause the loop ends after 50 ticks.
        timerCountdownGame = timerCountdown;

        do
        {
            if (!ispause)
            {
                timerCountdownGame--;
                textcountdown.text = "Waktu Tersisa <br>" + KonversiKeMenitDetik(timerCountdownGame);
            }
            yield return new WaitForSeconds(1f);
            tx2 = tx2 + 2;
        } while (timerCountdownGame > 0);

        // At the end controls are disabled, isend is set, the end panel shows the score and
        // best-score text, and the upload starts.
        MiniGame1GameManager._instace.DisableLikeGalery();
        isend = true; // game kelar
        // panel game kelar diaktifkan
        endPanel.gameObject.SetActive(true);
        textcurent.text = "Skor Kamu : " + score.ToString();
        if (score > hiscore)
        {
            textbest.text = "Skor Terbaik Baru !";
        }
        else
        {
            textbest.text = "Skor Terbaik Kamu : " + hiscore.ToString();
        }
        TrySetHiScore();
    }
    #endregion
    #region Konversi

    /// <summary>
    /// Splits the seconds into zero-padded minutes and seconds; for example, 125 becomes "02:05".
    /// </summary>
    private string KonversiKeMenitDetik(int detik)
    {
        int menit = detik / 60;
        int sisaDetik = detik % 60;

        return menit.ToString("D2") + ":" + sisaDetik.ToString("D2");
    }

    #endregion
    #region encriptionsSub

    /// <summary>
    /// XORs each UTF-8 byte with the key byte at the same position modulo the key length, so the
    /// key repeats after its last byte. The bytes are then returned as Base64. Running the same XOR
    /// over the decoded bytes returns the text.
    /// </summary>
    public static string XOREncrypt(string text)
    {
        byte[] textBytes = Encoding.UTF8.GetBytes(text);
        byte[] keyBytes = Encoding.UTF8.GetBytes("SCORE_KEY_PLACEHOLDER");

        byte[] encryptedBytes = new byte[textBytes.Length];

        for (int i = 0; i < textBytes.Length; i++)
        {
            encryptedBytes[i] = (byte)(textBytes[i] ^ keyBytes[i % keyBytes.Length]);
        }

        return Convert.ToBase64String(encryptedBytes);
    }
    #endregion
}
