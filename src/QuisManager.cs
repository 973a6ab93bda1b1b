/*
 * Runs a timed multiple-choice quiz and its read-only review. StartAttempt or ReviewQuis hand a
 * question list to FillQuis, which builds one card per question, picks text or image toggles for
 * the five options, restores saved answers or right/wrong marks, and then shuffles the cards with
 * a seed. While an attempt runs, one coroutine chain counts down and another posts the current
 * answers every five seconds; SendJawaban stops both and posts the final answers. Answers are read
 * in the server's question order: GetJawabanString undoes the shuffle, reads, and reshuffles with
 * the same seed.
 */
using Proyecto26;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;  // Untuk menggunakan TextMeshPro

public class QuisManager : MonoBehaviour
{
    public GameObject quispanel;
    public GameObject rootListsoal;
    public GameObject cardprefabsoal;
    /// <summary>
    /// Cards in their current on-screen order; after FillQuis this is the shuffled order, and it
    /// matches question order only between ReshuffleToOriginal and the next DoStartShufle.
    /// </summary>
    public List<GameObject> tempcardsoald;
    /// <summary>
    /// Data of the running attempt; InitTimer reads its times and duration, and non-review FillQuis
    /// reads its lastjawaban.
    /// </summary>
    public ListSoalQuisResponse listSoalQuisResponse;
    public TextMeshProUGUI tjudulquis;
    public TextMeshProUGUI tdurasiquis;
    public SendJawabanResponse temprespons;
    public GameObject donepanel;
    public TextMeshProUGUI skor;
    public TextMeshProUGUI minimumskor;
    public TextMeshProUGUI messagetext;
    public GameObject btnselesai, btnkembali;
    public Color benarColor, salahColor;
    /// <summary>
    /// Seed for the card shuffle; the same seed and card count give the same order, which is what
    /// lets the display be undone and rebuilt identically.
    /// </summary>
    public int currentSeed;

    /// <summary>
    /// Remaining attempt time, counted down by timerTiming and checked by a failed submit to decide
    /// whether to restart the countdown.
    /// </summary>
    TimeSpan timeLeft;
    /// <summary>
    /// Copy of tempcardsoald in question order, taken by DoStartShufle before shuffling; it is null
    /// until the first FillQuis.
    /// </summary>
    List<GameObject> originalOrder;
    /// <summary>
    /// One ToggleGroup per card, taken from each card's first child; FillBenarSalah uses them to
    /// lock every option in review.
    /// </summary>
    public List<ToggleGroup> toggleGroups = new List<ToggleGroup>();

    // Fungsi yang dipanggil saat mencoba materi
    public void StartAttempt(ListSoalQuisResponse listSoalQuisResponse, string modulname)
    {
        this.listSoalQuisResponse = listSoalQuisResponse;
        currentSeed = listSoalQuisResponse.seed;
        quispanel.gameObject.SetActive(true);
        tjudulquis.text = modulname;
        // Non-review mode, so FillQuis restores lastjawaban instead of review marks; the seed is
        // set first because FillQuis ends with the shuffle.
        FillQuis(listSoalQuisResponse.questions, false, "", "");
        InitTimer();
        // Autosave chain: first post five seconds from now, then every five seconds until
        // SendJawaban stops all coroutines.
        StartCoroutine(updatejawabanTimer());
    }

    /// <summary>
    /// Remaining time is measured against the server's current time, not the device clock: attempt
    /// 10:00, duration 30, server now 10:12:30 gives 17:30 left, shown as "17:30".
    /// </summary>
    public void InitTimer()
    {
        // Parsing attempttime dan datetimenow
        DateTime attemptTime = DateTime.Parse(listSoalQuisResponse.attempttime);
        DateTime currentTime = DateTime.Parse(listSoalQuisResponse.datetimenow);

        // Menghitung waktu selesai berdasarkan attempttime dan durasi
        DateTime endTime = attemptTime.AddMinutes(listSoalQuisResponse.duration);

        // Menghitung sisa waktu dari waktu sekarang hingga endTime
        timeLeft = endTime - currentTime;

        // Jika waktu belum lewat, tampilkan sisa waktu
        if (timeLeft >= TimeSpan.Zero)
        {
            // Minutes come from TotalMinutes so durations past an hour stay in minutes: 75 min 5 s
            // shows "75:05".
            string timeLeftString = string.Format("{0:D2}:{1:D2}", (int)timeLeft.TotalMinutes, timeLeft.Seconds);
            tdurasiquis.text = "Waktu tersisa: " + timeLeftString;

            // Mulai coroutine untuk update timer setiap detik
            StartCoroutine(timerTiming());
        }
        else
        {
            // Waktu sudah lewat: timer langsung mengirim jawaban
            StartCoroutine(timerTiming());
        }
    }

    /// <summary>
    /// Each tick waits a second, subtracts one second and starts a fresh copy of itself instead of
    /// looping. Submission fires on the tick where time drops below zero, so from 00:01 the display
    /// shows 00:00 for one second before SendJawaban runs.
    /// </summary>
    IEnumerator timerTiming()
    {
        // Tunggu 1 detik
        yield return new WaitForSeconds(1f);
        Debug.Log("Tick");
        // Kurangi waktu yang tersisa
        timeLeft = timeLeft.Subtract(TimeSpan.FromSeconds(1));

        // Jika waktu sudah habis, kirim jawaban
        if (timeLeft < TimeSpan.Zero)
        {
            SendJawaban();
        }
        else
        {
            // Update teks dengan waktu yang tersisa
            string timeLeftString = string.Format("{0:D2}:{1:D2}", (int)timeLeft.TotalMinutes, timeLeft.Seconds);
            tdurasiquis.text = "Waktu tersisa: " + timeLeftString;

            // Lanjutkan ke iterasi berikutnya
            StartCoroutine(timerTiming());
        }
    }

    /// <summary>
    /// Builds one letter plus '#' per question: the first toggle that is on, checked A to E, wins,
    /// and a question with none on gives 'z'. Three questions answered A, unanswered, E give
    /// "a#z#e#". The cards are reshuffled afterwards with the same seed, so the layout the player
    /// sees does not change.
    /// </summary>
    public string GetJawabanString()
    {
        // Answers must be read in the server's question order, not the shuffled on-screen order;
        // this throws if no FillQuis has run yet.
        ReshuffleToOriginal();
        string jawaban = "";
        foreach (var item in tempcardsoald)
        {
            if (item.GetComponent<SoalOptionHelper>().opsiSelectedA.isOn)
                jawaban += "a#";
            else if (item.GetComponent<SoalOptionHelper>().opsiSelectedB.isOn)
                jawaban += "b#";
            else if (item.GetComponent<SoalOptionHelper>().opsiSelectedC.isOn)
                jawaban += "c#";
            else if (item.GetComponent<SoalOptionHelper>().opsiSelectedD.isOn)
                jawaban += "d#";
            else if (item.GetComponent<SoalOptionHelper>().opsiSelectedE.isOn)
                jawaban += "e#";
            else
                jawaban += "z#";
        }
        DoStartShufle();
        return jawaban;
    }


    // Fungsi untuk reviewquis
    public void ReviewQuis(int arrayID)
    {
        tjudulquis.text = "Review Quis";
        quispanel.gameObject.SetActive(true);
        // Takes the seed stored with that attempt, so the shuffle at the end of FillQuis
        // reproduces the order that seed gives; the answer and right/wrong strings are indexed in
        // question order.
        currentSeed = GetComponent<KelasManager>().lastReviewQuisRespons.info_attempt[arrayID].seed;
        FillQuis(
            GetComponent<KelasManager>().lastReviewQuisRespons.questions,
            true,
            GetComponent<KelasManager>().lastReviewQuisRespons.info_attempt[arrayID].jawaban,
            GetComponent<KelasManager>().lastReviewQuisRespons.info_attempt[arrayID].apakahbenar
        );
    }

    // Fungsi untuk mengisi tampilan quis dan mengatur logika review
    public void FillQuis(List<SoalJawabanQuis> soalJawabanQuis, bool review, string reviewjawaban, string isbenar)
    {
        // Review shows the back button and hides the finish button and the countdown text.
        btnkembali.gameObject.SetActive(review);
        btnselesai.gameObject.SetActive(!review);
        tdurasiquis.gameObject.SetActive(!review);

        // Destroys the previous cards and clears both lists so repeated calls do not stack cards
        // or toggle groups.
        foreach (var item in tempcardsoald)
        {
            Destroy(item.gameObject);
        }
        toggleGroups.Clear();
        tempcardsoald.Clear();
        Debug.Log("Filling");

        foreach (var item in soalJawabanQuis)
        {
            // Cards are added in question order, which is the order originalOrder later records
            // and the answer strings are indexed by.
            GameObject tempcard = Instantiate(cardprefabsoal);
            tempcard.transform.SetParent(rootListsoal.transform, false);
            tempcardsoald.Add(tempcard);

            // Mengisi soal
            tempcard.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.soal;
            toggleGroups.Add(tempcard.transform.GetChild(0).GetComponent<ToggleGroup>());
            // Mengatur gambar soal (jika ada)
            if (item.link_gambar.Equals("") || item.link_gambar == "")
            {
                // Child 1 holds the question image; it is hidden when link_gambar is empty,
                // otherwise its QuisImageManager downloads the link after a short delay.
                tempcard.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                tempcard.transform.GetChild(1).gameObject.SetActive(true);
                tempcard.transform.GetChild(1).GetComponent<QuisImageManager>().link = item.link_gambar;
                tempcard.transform.GetChild(1).GetComponent<QuisImageManager>().StartDownload();
            }

            SoalOptionHelper temphelper = tempcard.GetComponent<SoalOptionHelper>();
            string gambarFilename = ExtractNamaFileGambar(item.jawaban1);
            if (gambarFilename != null && gambarFilename != "")
            {
                temphelper.opsiSelectedA = temphelper.opsiGambarA;
                temphelper.opsiSelectedA.transform.parent.GetChild(0).GetComponent<QuisOptionImageManager>().StartDownload(gambarFilename);
                temphelper.opsiSelectedA.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedA.interactable = !review;  // Non-interactable saat review
            }
            else
            {
                temphelper.opsiSelectedA = temphelper.opsiTextA;
                temphelper.opsiSelectedA.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedA.transform.parent.GetComponent<TextMeshProUGUI>().text = item.jawaban1;
                temphelper.opsiSelectedA.interactable = !review;  // Non-interactable saat review
            }

            gambarFilename = ExtractNamaFileGambar(item.jawaban2);
            if (gambarFilename != null && gambarFilename != "")
            {
                temphelper.opsiSelectedB = temphelper.opsiGambarB;
                temphelper.opsiSelectedB.transform.parent.GetChild(0).GetComponent<QuisOptionImageManager>().StartDownload(gambarFilename);
                temphelper.opsiSelectedB.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedB.interactable = !review;  // Non-interactable saat review
            }
            else
            {
                temphelper.opsiSelectedB = temphelper.opsiTextB;
                temphelper.opsiSelectedB.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedB.transform.parent.GetComponent<TextMeshProUGUI>().text = item.jawaban2;
                temphelper.opsiSelectedB.interactable = !review;  // Non-interactable saat review
            }

            gambarFilename = ExtractNamaFileGambar(item.jawaban3);
            if (gambarFilename != null && gambarFilename != "")
            {
                temphelper.opsiSelectedC = temphelper.opsiGambarC;
                temphelper.opsiSelectedC.transform.parent.GetChild(0).GetComponent<QuisOptionImageManager>().StartDownload(gambarFilename);
                temphelper.opsiSelectedC.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedC.interactable = !review;  // Non-interactable saat review
            }
            else
            {
                temphelper.opsiSelectedC = temphelper.opsiTextC;
                temphelper.opsiSelectedC.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedC.transform.parent.GetComponent<TextMeshProUGUI>().text = item.jawaban3;
                temphelper.opsiSelectedC.interactable = !review;  // Non-interactable saat review
            }

            gambarFilename = ExtractNamaFileGambar(item.jawaban4);
            if (gambarFilename != null && gambarFilename != "")
            {
                temphelper.opsiSelectedD = temphelper.opsiGambarD;
                temphelper.opsiSelectedD.transform.parent.GetChild(0).GetComponent<QuisOptionImageManager>().StartDownload(gambarFilename);
                temphelper.opsiSelectedD.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedD.interactable = !review;  // Non-interactable saat review
            }
            else
            {
                temphelper.opsiSelectedD = temphelper.opsiTextD;
                temphelper.opsiSelectedD.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedD.transform.parent.GetComponent<TextMeshProUGUI>().text = item.jawaban4;
                temphelper.opsiSelectedD.interactable = !review;  // Non-interactable saat review
            }

            gambarFilename = ExtractNamaFileGambar(item.jawaban5);
            if (gambarFilename != null && gambarFilename != "")
            {
                temphelper.opsiSelectedE = temphelper.opsiGambarE;
                temphelper.opsiSelectedE.transform.parent.GetChild(0).GetComponent<QuisOptionImageManager>().StartDownload(gambarFilename);
                temphelper.opsiSelectedE.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedE.interactable = !review;  // Non-interactable saat review
            }
            else
            {
                temphelper.opsiSelectedE = temphelper.opsiTextE;
                temphelper.opsiSelectedE.transform.parent.gameObject.SetActive(true);
                temphelper.opsiSelectedE.transform.parent.GetComponent<TextMeshProUGUI>().text = item.jawaban5;
                temphelper.opsiSelectedE.interactable = !review;  // Non-interactable saat review
            }
            tempcard.gameObject.SetActive(true);
        }
        Debug.Log("cek review");
        // Jika bukan mode review, gunakan jawaban terakhir yang disimpan
        if (!review)
        {
            // Saved answers from the attempt data; an empty result means nothing was saved, so all
            // five toggles on every card are turned off.
            List<char> lastJawabanList = ConvertStringJawaban(listSoalQuisResponse.lastjawaban);
            if (lastJawabanList.Count > 0)
            {
                Debug.Log("ada jawbaan sebelumnya");
                Filljawaban(lastJawabanList);  // Isi ulang jawaban terakhir yang disimpan
            }
            else
            {
                Debug.Log("no jawbaan sebelumnya");
                foreach (var item in tempcardsoald)
                {
                    SoalOptionHelper temphelper = item.GetComponent<SoalOptionHelper>();
                    temphelper.opsiSelectedA.isOn = false;
                    temphelper.opsiSelectedB.isOn = false;
                    temphelper.opsiSelectedC.isOn = false;
                    temphelper.opsiSelectedD.isOn = false;
                    temphelper.opsiSelectedE.isOn = false;
                }
            }
        }
        else
        {
            // Jika mode review, isi ulang jawaban dan tampilan benar/salah
            List<char> lastJawabanList = ConvertStringJawaban(reviewjawaban);
            List<char> lastJawabanbenarsalah = ConvertStringJawaban(isbenar);
            // Answers are set on the toggles first, then FillBenarSalah marks each card and locks
            // every toggle.
            Filljawaban(lastJawabanList);
            FillBenarSalah(lastJawabanbenarsalah);
        }
        // The shuffle runs last, after answers are placed, so toggle states move with their cards;
        // it also records originalOrder for later reads.
        DoStartShufle();
    }

    /// <summary>
    /// Returns the run of non-whitespace characters after the first "#gambar#", e.g.
    /// "#gambar#foto1.png" gives "foto1.png"; text without the marker gives null, which FillQuis
    /// treats as a text option. A null input makes Regex.Match throw.
    /// </summary>
    public static string ExtractNamaFileGambar(string input)
    {
        Match match = Regex.Match(input, @"#gambar#([^\s]+)");

        if (match.Success)
        {
            return match.Groups[1].Value;
        }

        return null;
    }
    // Fungsi untuk mengatur tampilan benar/salah saat review
    public void FillBenarSalah(List<char> lastjawabanbenarsalah)
    {
        // Runs before the shuffle, so index k pairs the k-th card in question order with the k-th
        // mark. Only 'y' counts as right; any other character marks the card wrong. Fewer marks
        // than cards makes the indexing throw.
        int index = 0;
        foreach (var item in tempcardsoald)
        {
            item.GetComponent<Image>().enabled = true;
            if (lastjawabanbenarsalah[index].Equals('y') || lastjawabanbenarsalah[index] == 'y')
            {
                // Appends a rich-text color tag to the question text and tints the card
                // background, which is switched on here for review.
                item.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text += $"<color=green>  (Benar)";
                item.GetComponent<Image>().color = benarColor;
            }
            else
            {
                item.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text += $"<color=red>  (Salah)";
                item.GetComponent<Image>().color = salahColor;
            }
            index++;
        }

        // Nonaktifkan semua opsi pada mode review
        foreach (var tg in toggleGroups)
        {
            // Locks every Toggle under each card's group, whichever variant FillQuis chose.
            foreach (var t in tg.GetComponentsInChildren<Toggle>())
            {
                t.interactable = false;
            }
        }

    }

    // Fungsi untuk mengisi ulang jawaban peserta
    public void Filljawaban(List<char> lastjawaban)
    {
        Debug.Log("Filling jawaban");
        // Index k maps the k-th card to the k-th letter, so this must run while cards are in
        // question order, as FillQuis does before shuffling. 'a' to 'e' turn that option on; any
        // other letter, such as 'z', turns all five off. Fewer letters than cards makes the
        // indexing throw.
        int index = 0;
        foreach (var item in tempcardsoald)
        {
            SoalOptionHelper temphelper = item.GetComponent<SoalOptionHelper>();
            if (lastjawaban[index] == 'a')
            {
                temphelper.opsiSelectedA.isOn = true;
            }
            else if (lastjawaban[index] == 'b')
            {
                temphelper.opsiSelectedB.isOn = true;
            }
            else if (lastjawaban[index] == 'c')
            {
                temphelper.opsiSelectedC.isOn = true;
            }
            else if (lastjawaban[index] == 'd')
            {
                temphelper.opsiSelectedD.isOn = true;
            }
            else if (lastjawaban[index] == 'e')
            {
                temphelper.opsiSelectedE.isOn = true;
            }
            else
            {
                temphelper.opsiSelectedA.isOn = false;
                temphelper.opsiSelectedB.isOn = false;
                temphelper.opsiSelectedC.isOn = false;
                temphelper.opsiSelectedD.isOn = false;
                temphelper.opsiSelectedE.isOn = false;
            }
            index++;
        }
    }

    // Fungsi untuk mengonversi string jawaban menjadi list karakter
    public static List<char> ConvertStringJawaban(string input)
    {
        List<char> charList = new List<char>();
        // Drops every '#' and returns the remaining characters one by one: "a#z#c#" gives a, z, c,
        // and "" gives an empty list. Each character becomes its own entry, so "ab#c#" yields
        // three entries.
        string[] parts = input.Split('#', StringSplitOptions.RemoveEmptyEntries);
        string concatenatedString = String.Join("", parts);

        foreach (char c in concatenatedString.ToCharArray())
        {
            charList.Add(c);
        }
        return charList;
    }

    IEnumerator updatejawabanTimer()
    {
        yield return new WaitForSeconds(5);
        SendJawabanTimer();
        // Restarts itself rather than looping, so only StopAllCoroutines ends the chain.
        StartCoroutine(updatejawabanTimer());
    }


    public void SendJawabanTimer()
    {
        Debug.Log("sneding update");
        // Autosave post with the user id from PlayerPrefs and the current quiz id; the reply is
        // only logged, and a failure does not stop the next post five seconds later.
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "sendjawabantimerquis.php",
            SimpleForm = new Dictionary<string, string>
            {
                {"id_user",PlayerPrefs.GetString("id")},
                {"id_quis",GetComponent<KelasManager>().lastmodulquisid},
                {"jawaban",GetJawabanString()},
            }
        };
        RestClient.Post<SendJawabanResponse>(currentRequest)
            .Then(res =>
            {
                Debug.Log("oke updating quis jawaban");
            })            
            .Catch(err => {
                Debug.Log("Error updating quis jawaban" + err.Message);
            });
    }

    // Fungsi untuk mengirim jawaban quis ke server
    public void SendJawaban()
    {
        // Stopping every coroutine on this component ends both the countdown and the autosave
        // chain, so neither fires while the final request is pending; the failure handler restarts
        // them.
        StopCoroutine("timerTiming");
        StopAllCoroutines();
        quispanel.gameObject.SetActive(false);
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "sendjawabanquis.php",
            SimpleForm = new Dictionary<string, string>
            {
                {"id_user",PlayerPrefs.GetString("id")},
                {"id_quis",GetComponent<KelasManager>().lastmodulquisid},
                {"jawaban",GetJawabanString()},
            }
        };
        Debug.Log("idq:" + GetComponent<KelasManager>().lastmodulquisid);
        // Calling GetJawabanString again reorders and reshuffles with the same seed, so the layout
        // stays the same.
        Debug.Log("jawaban:" + GetJawabanString());
            RestClient.Post<SendJawabanResponse>(currentRequest)
                .Then(res =>
                {
                    donepanel.gameObject.SetActive(true);
                    temprespons = res;
                    skor.text = "Skor Kamu: " + temprespons.score.ToString();
                    minimumskor.text = "Minimum Skor: " + temprespons.minimum_score.ToString();
                    // The pass or fail message depends only on is_complete from the reply, not on
                    // comparing score with minimum_score here.
                    if (temprespons.is_complete)
                    {
                        messagetext.text = "<color=green>Selamat,kamu lulus quis ini,sekarang kamu bisa review hasil quis atau mencoba modul lain";
                    }
                    else
                    {
                        messagetext.text = "<color=red>Sayang sekali,kamu gagal lulus quis ini,kamu bisa review hasil quis dan mencoba lagi";
                    }
                    LoadingApi.instace.DisableLoading();
                })
                .Catch(err => {
                    Debug.Log("Error Getting player claass" + err.Message);
                    LoadingApi.instace.DisableLoading();
                    // Quis dibuka lagi agar jawaban bisa dikirim ulang
                    quispanel.gameObject.SetActive(true);
                    // A failed submit reopens the quiz, restarts autosave, and restarts the
                    // countdown only if time had not run out; after a timeout no countdown runs.
                    StartCoroutine(updatejawabanTimer());
                    if (timeLeft >= TimeSpan.Zero)
                        StartCoroutine(timerTiming());
                    NotificationSystem.instance.ShowPopUpDialog("Gagal Mengirim Jawaban", "Coba Lagi Dan Coba Cek Koneksi! Error: " + err.Message);
                });
    }

    /// <summary>
    /// Records the current list as question order, then shuffles; it must only be called while
    /// tempcardsoald is in question order, as FillQuis and GetJawabanString do.
    /// </summary>
    void DoStartShufle()
    {
        // Store original order of objects but shuffle tempcardsoald
        originalOrder = new List<GameObject>(tempcardsoald);
        ShuffleAndReorder();
    }

    void ShuffleAndReorder()
    {
        // Set random seed for deterministic shuffling
        UnityEngine.Random.InitState(currentSeed);

        // Shuffle tempcardsoald list
        int n = tempcardsoald.Count;
        for (int i = 0; i < n; i++)
        {
            // Fisher–Yates: the integer Range excludes n, so slot i swaps with a random slot from
            // i to n-1, itself included.
            int randomIndex = UnityEngine.Random.Range(i, n);
            GameObject temp = tempcardsoald[randomIndex];
            tempcardsoald[randomIndex] = tempcardsoald[i];
            tempcardsoald[i] = temp;
        }

        // Reorder objects based on shuffled list
        for (int i = 0; i < n; i++)
        {
            // Sibling index sets the order of the cards under rootListsoal, so the on-screen
            // layout follows the list.
            tempcardsoald[i].transform.SetSiblingIndex(i);
        }
    }

    public void ReshuffleToOriginal()
    {
        // Set tempcardsoald back to original order
        tempcardsoald = new List<GameObject>(originalOrder);

        // Reorder objects based on original order
        int n = tempcardsoald.Count;
        for (int i = 0; i < n; i++)
        {
            tempcardsoald[i].transform.SetSiblingIndex(i);
        }
    }
}
/// <summary>
/// Reply to the final submit, filled from JSON by field name; score, minimum_score and is_complete
/// drive the done panel.
/// </summary>
[Serializable]
public class SendJawabanResponse
{
    public string result;
    public string message;
    public int score;
    public int minimum_score;
    public bool is_complete;
}
