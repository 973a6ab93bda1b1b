using Proyecto26;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The teacher's page for one quiz: its minimum score and duration, a card per question, and the
/// edit view of one question (text, five options, the right answer, the question and option images).
/// ImportExportSoalQuisHelper, UploadGambarSoalQuisHelper and UploadGambarOpsiQuisHelper sit on the
/// same GameObject and reload it through RefreshManageQuis.
/// </summary>
public class ManageQuisManager : MonoBehaviour
{
    public DetailQuisResponse currentdetailQuisResponse = new DetailQuisResponse();
    public string currentQuisID;

    public GameObject panelManageQuis;
    public TMP_InputField tskorminimum;
    public TMP_InputField tdurasi;
    public GameObject cardsoalprefab;
    public GameObject rootcardsoal;
    public List<GameObject> tempcardsoal = new List<GameObject>();

    public GameObject panelEditSoal;
    public TextMeshProUGUI tjudulEditSoal;
    public TMP_InputField tsoal;
    public TMP_InputField tjawaban1, tjawaban2, tjawaban3, tjawaban4, tjawaban5;
    public TMP_Dropdown djawabanbenar;
    public GameObject btnUploadGambarSoal;
    public List<ButtonOpsiImageQuizManageHelper> buttonOpsiGambar = new List<ButtonOpsiImageQuizManageHelper>();

    public bool addmode;
    public int currentIndexSoal;

    // Target of KelasManager's btnmanageQuis (CardIDHelper.Onlicked2: module id, quiz id).
    public void OpenManageQuis(int idmodul, int idquis)
    {
        Debug.Log("manage quis " + idquis + " modul " + idmodul);
        currentQuisID = idquis.ToString();
        panelEditSoal.gameObject.SetActive(false);
        panelManageQuis.gameObject.SetActive(true);
        RefreshManageQuis();
    }

    public void RefreshManageQuis()
    {
        GetDetailQuis(null);
    }

    /// <summary>
    /// Reloads the quiz, then opens the edit view on the question with id idSoal, or on the one at
    /// index when that id is not in the list (a question just added is the last one).
    /// </summary>
    public void RefreshManageQuisAndShowUpdateOnEdit(int idSoal, int index)
    {
        GetDetailQuis(() =>
        {
            int found = currentdetailQuisResponse.questions.FindIndex(x => x.id == idSoal.ToString());
            ShowEditSoal(found >= 0 ? found : index);
        });
    }

    void GetDetailQuis(Action onLoaded)
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getdetailquis.php",
            SimpleForm = new Dictionary<string, string> { { "id_quis", currentQuisID }, { "id_user", PlayerPrefs.GetString("id") } }
        };
        RestClient.Post<DetailQuisResponse>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            currentdetailQuisResponse = res;
            tskorminimum.text = res.skorminimum;
            tdurasi.text = res.duration;
            FillCardSoal();
            onLoaded?.Invoke();
        })
        .Catch(err =>
        {
            Debug.LogError("eror get detail quis:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    void FillCardSoal()
    {
        foreach (var item in tempcardsoal)
        {
            Destroy(item.gameObject);
        }
        tempcardsoal.Clear();

        int index = 0;
        foreach (var item in currentdetailQuisResponse.questions)
        {
            GameObject temp = Instantiate(cardsoalprefab);
            temp.transform.SetParent(rootcardsoal.transform, false);
            temp.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (index + 1) + ". " + item.soal;
            // Edit and delete carry the question's position in currentdetailQuisResponse.questions.
            temp.transform.GetChild(1).GetComponent<CardIDHelper>().id = index;
            temp.transform.GetChild(2).GetComponent<CardIDHelper>().id = index;
            temp.gameObject.SetActive(true);
            tempcardsoal.Add(temp);
            index++;
        }
    }

    public void ShowAddSoal()
    {
        addmode = true;
        tjudulEditSoal.text = "Tambah Soal";
        tsoal.text = "";
        tjawaban1.text = "";
        tjawaban2.text = "";
        tjawaban3.text = "";
        tjawaban4.text = "";
        tjawaban5.text = "";
        djawabanbenar.value = 0;
        // Images belong to a saved question: none in add mode. The null question shows the five
        // answer fields and hides the option image buttons (a new quiz has no question to index).
        btnUploadGambarSoal.gameObject.SetActive(false);
        foreach (var item in buttonOpsiGambar)
        {
            item.Init(0, null, true);
        }
        panelEditSoal.gameObject.SetActive(true);
    }

    public void ShowEditSoal(int index)
    {
        addmode = false;
        currentIndexSoal = index;
        SoalJawabanQuis soal = currentdetailQuisResponse.questions[index];
        tjudulEditSoal.text = "Edit Soal " + (index + 1);
        tsoal.text = soal.soal;
        tjawaban1.text = soal.jawaban1;
        tjawaban2.text = soal.jawaban2;
        tjawaban3.text = soal.jawaban3;
        tjawaban4.text = soal.jawaban4;
        tjawaban5.text = soal.jawaban5;
        djawabanbenar.value = Mathf.Max(0, "abcde".IndexOf(soal.jawabanbenar));
        btnUploadGambarSoal.gameObject.SetActive(true);
        panelEditSoal.gameObject.SetActive(true);
        // Init finds the button's label with GetComponentInChildren, which sees active objects
        // only: each button is shown first and Init hides the ones the option does not need.
        foreach (var item in buttonOpsiGambar)
        {
            item.gameObject.SetActive(true);
            item.Init(index, soal, false);
        }
    }

    public void CloseEditSoal()
    {
        foreach (var item in buttonOpsiGambar)
        {
            item.Init(currentIndexSoal, null, false);
        }
        panelEditSoal.gameObject.SetActive(false);
    }

    public void UploadGambarSoal()
    {
        GetComponent<UploadGambarSoalQuisHelper>().OpenFileDialog(currentdetailQuisResponse.questions[currentIndexSoal].id);
    }

    // An image option's field is hidden by ButtonOpsiImageQuizManageHelper.Init; its stored
    // "#gambar#<file>" is sent back so the image stays.
    string Jawaban(TMP_InputField field, string stored)
    {
        return (addmode || field.gameObject.activeSelf) ? field.text : stored;
    }

    public void SimpanSoal()
    {
        SoalJawabanQuis soal = addmode ? null : currentdetailQuisResponse.questions[currentIndexSoal];
        Dictionary<string, string> form = new Dictionary<string, string>
        {
            { "id_user", PlayerPrefs.GetString("id") },
            { "soal", tsoal.text },
            { "jawaban1", Jawaban(tjawaban1, soal?.jawaban1) },
            { "jawaban2", Jawaban(tjawaban2, soal?.jawaban2) },
            { "jawaban3", Jawaban(tjawaban3, soal?.jawaban3) },
            { "jawaban4", Jawaban(tjawaban4, soal?.jawaban4) },
            { "jawaban5", Jawaban(tjawaban5, soal?.jawaban5) },
            { "jawabanbenar", "abcde"[djawabanbenar.value].ToString() }
        };
        if (addmode)
            form.Add("id_quis", currentQuisID);
        else
            form.Add("id", soal.id);

        LoadingApi.instace.showLoading();
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + (addmode ? "addsoalquis.php" : "updatesoalquis.php"),
            SimpleForm = form
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            if (res.result != "success")
            {
                NotificationSystem.instance.ShowPopUpDialog("Gagal Simpan Soal", res.message);
                return;
            }
            NotificationSystem.instance.ShowPopUpDialog("Sukses Simpan Soal", "Soal telah disimpan!");
            // A new question is appended: it is at the end of the reloaded list.
            int idSoal = addmode ? -1 : int.Parse(soal.id);
            int index = addmode ? currentdetailQuisResponse.questions.Count : currentIndexSoal;
            RefreshManageQuisAndShowUpdateOnEdit(idSoal, index);
        })
        .Catch(err =>
        {
            Debug.LogError("eror simpan soal:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    public void ShowDeleteSoal(int index)
    {
        currentIndexSoal = index;
        NotificationSystem.instance.ShowConfirmDialog(DoDeleteSoal, "Hapus Soal?", "Yakin ingin menghapus soal nomor " + (index + 1) + "?");
    }

    public void DoDeleteSoal()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "deletesoalquis.php",
            SimpleForm = new Dictionary<string, string>
            {
                { "id", currentdetailQuisResponse.questions[currentIndexSoal].id },
                { "id_user", PlayerPrefs.GetString("id") }
            }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            NotificationSystem.instance.ShowPopUpDialog("Sukses Hapus Soal", "Soal telah dihapus dari quis!");
            panelEditSoal.gameObject.SetActive(false);
            RefreshManageQuis();
        })
        .Catch(err =>
        {
            Debug.LogError("eror hapus soal:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    // BtnSimpanTest.OnOke: runs once the teacher confirms.
    public void SimpanSettingQuis()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "updatesettingquis.php",
            SimpleForm = new Dictionary<string, string>
            {
                { "id_quis", currentQuisID },
                { "id_user", PlayerPrefs.GetString("id") },
                { "skorminimum", tskorminimum.text },
                { "duration", tdurasi.text }
            }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            if (res.result != "success")
                NotificationSystem.instance.ShowPopUpDialog("Gagal Simpan Pengaturan Quis", res.message);
            else
                NotificationSystem.instance.ShowPopUpDialog("Sukses Simpan Pengaturan Quis", "Skor minimum dan durasi quis telah disimpan!");
            RefreshManageQuis();
        })
        .Catch(err =>
        {
            Debug.LogError("eror simpan setting quis:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }
}
