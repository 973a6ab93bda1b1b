using Michsky.UI.ModernUIPack;
using Paroxe.PdfRenderer.Examples;
using Proyecto26;
using System;  // For Action
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fetches UploadMateriPdfHelper and QuisManager with GetComponent, so those components are looked
/// up on this same GameObject; it also relies on the GameManager, AuthManager, LoadingApi and
/// NotificationSystem singletons being alive.
/// </summary>
public class KelasManager : MonoBehaviour
{
    /// <summary>
    /// Class IDs in the same order as the dropdown options: both are cleared and filled together in
    /// GetAllKelas, so dropdown index i maps to idkelasTemp[i].
    /// </summary>
    public List<int> idkelasTemp = new List<int>();

    public GameObject joinPanel,restrictedpanel,createkelaspanel;

    /// <summary>
    /// Static handle other scripts use to reach this manager; set in Awake and cleared in OnDestroy
    /// so it does not keep referring to a destroyed component.
    /// </summary>
    public static KelasManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public TMP_Dropdown dropdownkelas;

    public GameObject btnCreateKelas;

    public UnityEngine.UI.Button btnJoin;

    /// <summary>
    /// Last class list returned by GetAllKelas, kept so JumpToKelas can read the chosen class name
    /// by dropdown index.
    /// </summary>
    private KelasListResponse kelasListResponse;

    public TMP_InputField inputcreateNewkelasName;

    /// <summary>
    /// Re-enables joining after GetAllKelas disabled the button while the list was loading.
    /// </summary>
    public void OnSwitchDropdown()
    {
        btnJoin.interactable = true;
    }

    /// <summary>
    /// Freezes player control before opening the join panel; control is given back by waitForEnable
    /// after a jump.
    /// </summary>
    public void OpenJoinPanel()
    {
        GameManager._instace.DisableControll(true, false);
        joinPanel.gameObject.SetActive(true);
        GetAllKelas();
    }

    /// <summary>
    /// Reloads the class dropdown for the stored user id. Options and idkelasTemp are cleared first
    /// so a reload never doubles entries, and the join button stays disabled until at least one
    /// class arrives, so an empty list leaves nothing to join.
    /// </summary>
    public void GetAllKelas()
    {
        
        btnJoin.interactable = false;
        // Only the 'Dosen' role keeps the create-class button; any other role string gets it
        // hidden.
        if ((!GameManager._instace._currentPlayer.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen")) && (!GameManager._instace._currentPlayer.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen")))
        {
            btnCreateKelas.gameObject.SetActive(false);
        }
        dropdownkelas.options.Clear();
        idkelasTemp.Clear();

        // Without a stored user id no request is sent and the restricted panel is shown instead,
        // leaving the dropdown empty.
        if(string.IsNullOrEmpty(PlayerPrefs.GetString("id")))
        {
            restrictedpanel.gameObject.SetActive(true);
            return;
        }

        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getkelaslist.php",
            SimpleForm = new Dictionary<string, string> { { "user_id", PlayerPrefs.GetString("id")} }
        };
        RestClient.Post<KelasListResponse>(currentRequest)
        .Then(res =>
        {
            // Kept so JumpToKelas can read the class name by the same dropdown index the options
            // were added in.
            kelasListResponse = res;
            foreach (var item in res.kelas)
            {
                TMP_Dropdown.OptionData newOption = new TMP_Dropdown.OptionData();
                newOption.text = item.nama_kelas;
                dropdownkelas.options.Add(newOption);
                // Set inside the loop, so it only turns on when the response holds at least one
                // class.
                btnJoin.interactable = true;
                idkelasTemp.Add(item.id_kelas);
            }
            // Selecting the dropdown and refreshing its shown value makes the caption reflect the
            // option list just rebuilt in code.
            dropdownkelas.Select();
            dropdownkelas.RefreshShownValue();
            LoadingApi.instace.DisableLoading();
            // Process response
        })
        .Catch(err =>
        {
            Debug.Log("Error Getting player claass" + err.Message);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Dropdown position of the joined class, not a class ID; later requests turn it into the ID
    /// through idkelasTemp[selectedID].
    /// </summary>
    public int selectedID;

    /// <summary>
    /// Player position saved before the jump into the class room, restored by TPBack.
    /// </summary>
    public Vector3 lastPost;
    public GameObject PositionRk;
    /// <summary>
    /// Remembers where the player stood and which class was chosen, labels the room with the class
    /// name and starts the teleport; the spinner shown here is hidden by waitForEnable four seconds
    /// later.
    /// </summary>
    public void JumpToKelas()
    {
        lastPost = GameManager._instace._currentPlayer.transform.position;
        selectedID = dropdownkelas.value;
        joinPanel.gameObject.SetActive(false);
        // selectedID indexes kelasListResponse.kelas directly, which matches because the dropdown
        // was filled in that list's order; '<br>' is a TextMeshPro line break tag.
        tclassName.text = "Kelas<br>" + kelasListResponse.kelas[selectedID].nama_kelas;
        StartCoroutine(waitForEnable());

        LoadingApi.instace.showLoading();
    }

    /// <summary>
    /// Moves the player onto PositionRk at once, then keeps the spinner up and control frozen for a
    /// fixed 4 seconds before giving control back, whatever loads in that time.
    /// </summary>
    IEnumerator waitForEnable()
    {


        GameManager._instace._currentPlayer.gameObject.transform.position = PositionRk.transform.position;

       
        yield return new WaitForSeconds(4);
        joinPanel.gameObject.SetActive(false);
        LoadingApi.instace.DisableLoading();
        GameManager._instace.EnableControll();
    }

    /// <summary>
    /// Posts the typed name with the stored user id. A result of 'failed' shows the server's
    /// message and leaves the panel open with the name still typed; any other result clears the
    /// field, closes the panel and reloads the dropdown with GetAllKelas so the new class can be
    /// picked.
    /// </summary>
    public void CreateNewKelas()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "createkelas.php",
            SimpleForm = new Dictionary<string, string> { { "nama_kelas", inputcreateNewkelasName.text },
                                                            { "id_user", PlayerPrefs.GetString("id") } }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            if (res.result.Equals("failed"))
            {
                NotificationSystem.instance.ShowPopUpDialog("Gagal Membuat Kelas", res.message);
                return;
            }
            NotificationSystem.instance.ShowPopUpDialog("Sukses Membuat Kelas", "Kelas telah dibuat!");
            inputcreateNewkelasName.text = "";
            createkelaspanel.gameObject.SetActive(false);
            GetAllKelas();
        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    [Header("DetailKelas")]
    public TextMeshProUGUI tnamakelasDetail;
    public TextMeshProUGUI tjumlahmurid;
    public GameObject cardmateriprefab;
    public GameObject cardmateriroot;
    /// <summary>
    /// Cards created by GetKelasDetail; destroyed and cleared at the start of each response so
    /// reloads do not stack cards.
    /// </summary>
    public List<GameObject> tempcardmaterinew = new List<GameObject>();

    /// <summary>
    /// Last class detail; OpenManageMateri, FillManageMateriListModul and GetKelasProgress read
    /// materi entries and the class name from it, so GetKelasDetail must have answered before they
    /// run.
    /// </summary>
    public KelasDetailResponse  lastkelasdetailResponse;

    /// <summary>
    /// For roles other than 'Dosen' the manage panel is closed and control handed back with no
    /// request. For 'Dosen' it freezes control if not already frozen, then loads name, student
    /// count and one card per materi for the class at idkelasTemp[selectedID].
    /// </summary>
    public void GetKelasDetail()
    {
        // Any exception in the role check, for example when there is no current player object, is
        // swallowed and the request below still runs.
        try
        {
            if ((!GameManager._instace._currentPlayer.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen")) && (!GameManager._instace._currentPlayer.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen")))
            {
                //hide manage kelas panel here

                manageKelasPanel.gameObject.SetActive(false);
                GameManager._instace.EnableControll();
                return;
            }

            if(!GameManager._instace._playerDisableControl)
                GameManager._instace.DisableControll(true, false);
        }
        catch { }
       

        LoadingApi.instace.showLoading();

        // Placeholder label shown while the request is pending; replaced by the real name in the
        // response.
        tnamakelasDetail.text = "Nama Kelas:";
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getkelasdetail.php",
            SimpleForm = new Dictionary<string, string> { { "id_kelas", idkelasTemp[selectedID].ToString() } }
        };
        RestClient.Post<KelasDetailResponse>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            lastkelasdetailResponse = res;
            tnamakelasDetail.text = res.nama_kelas;
            tjumlahmurid.text = "Total " + res.jumlah_murid + " Murid";
            //try create some card
            foreach (var item in tempcardmaterinew)
            {
                Destroy(item.gameObject);


            }

            tempcardmaterinew.Clear();
            // idd is the card's position in res.materials, the same index by which
            // OpenManageMateri reads lastkelasdetailResponse.materials.
            int idd = 0;
            foreach (var item in res.materials)
            {

                GameObject temp= Instantiate(cardmateriprefab);
                //check if published or not .lock or thumbs up
                if (item.published)
                {
                    // Child 2 is the published marker and child 3 the unpublished one; only the
                    // matching child is switched on, the other keeps the state it has in the
                    // prefab.
                    temp.transform.GetChild(2).gameObject.SetActive(true);
                }
                else
                {
                    temp.transform.GetChild(3).gameObject.SetActive(true);
                }

                // Passing false keeps the prefab's local layout values instead of preserving its
                // world position, which suits UI cards placed under a layout root.
                temp.transform.SetParent(cardmateriroot.transform, false);
                temp.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = item.nama_materi;
                temp.GetComponent<CardIDHelper>().id = idd;
                temp.gameObject.SetActive(true);
                tempcardmaterinew.Add(temp);
                idd++;
            }
            // Process response
        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas");
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Opens an external progress page in the browser for the current class, passing its ID and
    /// name as query values; the name is escaped with Uri.EscapeDataString, so 'Kelas A' goes out
    /// as 'Kelas%20A'. Needs lastkelasdetailResponse from GetKelasDetail.
    /// </summary>
    public void GetKelasProgress()
    {

        string DownloadLink = "https://campus.example/progressmaterikelas.html" + "?id=" + idkelasTemp[selectedID].ToString()+"&name=" + Uri.EscapeDataString(lastkelasdetailResponse.nama_kelas);

        Application.OpenURL(DownloadLink);
    }

    public GameObject manageKelasPanel;

    public TextMeshProUGUI tnamamateri;
    public GameObject cardmodulprefab;
    public GameObject cardmodulroot;
    public List<GameObject> tempcardmodul = new List<GameObject>();
    /// <summary>
    /// Name typed in the last successful EditMateri, written over the title by
    /// RefreshManageMateri(true).
    /// </summary>
    public string lastchangedmateriname;
    public GameObject panelAddEditMateri;
    public TMP_InputField inputfieldmateriname;
    public TMP_InputField inputfielddeskripsimateri;
    public TMP_InputField inputfieldJumlahmodul;
    public TextMeshProUGUI tminimumModulinmateri;
    public GameObject btnPublishmateri;
    public GameObject btnCopyMateri;
    /// <summary>
    /// Materi open in the manage panel, taken from lastkelasdetailResponse in OpenManageMateri;
    /// EditMateri sends its id_materi and updates its name and description after success.
    /// </summary>
    public Materi lastMateri = new Materi();

    /// <summary>
    /// Puts the shared add/edit panel in add mode: title at child 1, child 6 shown and child 7
    /// hidden, the reverse of ShowEditMateri. The module count field is editable only here because
    /// only AddMateri sends minimum_modul.
    /// </summary>
    public void ShowAddMateri()
    {
        panelAddEditMateri.gameObject.SetActive(true);
        panelAddEditMateri.transform.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Buat Mapel Baru";
        panelAddEditMateri.transform.GetChild(1).GetChild(6).gameObject.SetActive(true);
        panelAddEditMateri.transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
        inputfieldJumlahmodul.interactable = true;
    }

    /// <summary>
    /// Fills the panel's input fields at children 3 and 5 from lastMateri, so OpenManageMateri must
    /// have set it first; the module count is locked since EditMateri does not send it.
    /// </summary>
    public void ShowEditMateri()
    {
        panelAddEditMateri.gameObject.SetActive(true);
        inputfieldJumlahmodul.interactable = false;
        panelAddEditMateri.transform.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Edit Mapel";
        panelAddEditMateri.transform.GetChild(1).GetChild(3).GetComponent<TMP_InputField>().text = lastMateri.nama_materi;
        panelAddEditMateri.transform.GetChild(1).GetChild(5).GetComponent<TMP_InputField>().text = lastMateri.deskripsi_materi;
        panelAddEditMateri.transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
        panelAddEditMateri.transform.GetChild(1).GetChild(7).gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds a materi to the current class with the stored user as owner and the typed minimum
    /// module count, sent exactly as typed text, then reloads GetKelasDetail so a card for it
    /// appears.
    /// </summary>
    public void AddMateri()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "addmaterikelas.php",
            SimpleForm = new Dictionary<string, string> { { "kelas_id", idkelasTemp[selectedID].ToString()},

                                                            {"id_owner",  PlayerPrefs.GetString("id")  },
                                                            {"nama_materi",   inputfieldmateriname.text },
                                                                {"deskripsi_materi",   inputfielddeskripsimateri.text},
                                                                    {"minimum_modul",   inputfieldJumlahmodul.text }

            }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            // Process response
            Debug.Log("idowner:" + PlayerPrefs.GetString("id"));
            Debug.Log("kelas_id:" + idkelasTemp[selectedID].ToString());
            Debug.Log("nama_materi:" + inputfieldmateriname.text);
            Debug.Log(res.message);
            Debug.Log(res.result);
            LoadingApi.instace.DisableLoading();
            NotificationSystem.instance.ShowPopUpDialog("Sukses Membuat Mapel", "Mapel telah ditambahkan!");
            GetKelasDetail();


        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:"+err);
            LoadingApi.instace.DisableLoading();
        });
    }
    /// <summary>
    /// Sends a new name and description for lastMateri. On success the local copies are updated
    /// because RefreshManageMateri reopens the panel from lastkelasdetailResponse, which this
    /// request does not fetch again.
    /// </summary>
    public void EditMateri()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "updatematerikelas.php",
            SimpleForm = new Dictionary<string, string> { { "id_materi", lastMateri.id_materi},

                                                            {"id_owner",  PlayerPrefs.GetString("id")  },
                                                            {"nama_materi",   inputfieldmateriname.text },
                                                                {"deskripsi_materi",   inputfielddeskripsimateri.text}

            }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            lastchangedmateriname = inputfieldmateriname.text;
            lastMateri.nama_materi = inputfieldmateriname.text;
            lastMateri.deskripsi_materi = inputfielddeskripsimateri.text;
            NotificationSystem.instance.ShowPopUpDialog("Sukses Update Mapel", "Mapel telah diupdate!");
            RefreshManageMateri(true);


        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Reopens the manage panel for the materi at lastmaterintarrayid. With edit true the title is
    /// then overwritten with lastchangedmateriname, since OpenManageMateri writes the name held in
    /// lastkelasdetailResponse, which EditMateri does not reload.
    /// </summary>
    public void RefreshManageMateri(bool edit)
    {
        OpenManageMateri(lastmaterintarrayid);
        if(edit)
         tnamamateri.text = lastchangedmateriname;
    }

    /// <summary>
    /// Rebuilds the module cards for lastMateriID and decides the publish and copy buttons. It does
    /// not show the spinner itself; its response hides the one OpenManageMateri showed.
    /// </summary>
    public void FillManageMateriListModul()
    {

        Debug.Log("Refreshing..");
        foreach (var item in tempcardmodul)
        {
            Destroy(item.gameObject);


        }

        tempcardmodul.Clear();
        //get maerials modul following materi ID
        RequestHelper currentRequest1;
        currentRequest1 = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getlistmoduldikelas.php",
            SimpleForm = new Dictionary<string, string> { { "materikelas_id", lastMateriID.ToString() }
            }
        };
        RestClient.Post<ListModulKelasResponse>(currentRequest1)
        .Then(res =>
        {

            LoadingApi.instace.DisableLoading();
            try
            {
                // The publish button appears only for a materi that is not yet published.
                if (!lastkelasdetailResponse.materials[lastmaterintarrayid].published)
                {
                    btnPublishmateri.gameObject.SetActive(true);
                }
                else
                {
                    btnPublishmateri.gameObject.SetActive(false);
                }


                // A minimum of 0 is read as 3. Example: minimum 0 with 2 modules gives 2 >= 3
                // false, so publish and copy stay disabled; a third module turns both on.
                int min = lastkelasdetailResponse.materials[lastmaterintarrayid].minimum_modul;

                if(min == 0)
                {
                    Debug.Log("minimum modul is 0");
                    min = 3;
                }
                if ( res.modules.Count >= min)
                {
                    btnPublishmateri.GetComponent<UnityEngine.UI.Button>().interactable = true;
                    btnCopyMateri.GetComponent<UnityEngine.UI.Button>().interactable = true;
                }
                else
                {
                    btnPublishmateri.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    btnCopyMateri.GetComponent<UnityEngine.UI.Button>().interactable = false;
                }
            }catch { }
           

            // Runs even when the button block above threw, since that block's exception is caught
            // and dropped, leaving the buttons in their previous state.
            foreach (var item in res.modules)
            {



                GameObject temp = Instantiate(cardmodulprefab);

                temp.transform.SetParent(cardmodulroot.transform, false);
                temp.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.nama_modul;
                // The first button under child 1 gets the module ID parsed to int, the second the
                // same ID as text; a non-numeric id_modul makes int.Parse throw and leaves the
                // later cards of this response unbuilt.
                temp.transform.GetChild(1).GetChild(0).GetComponent<CardIDHelper>().id = int.Parse(item.id_modul);
                temp.transform.GetChild(1).GetChild(1).GetComponent<CardIDHelper>().data1 = item.id_modul;
                
                temp.gameObject.SetActive(true);
                tempcardmodul.Add(temp);
            }

            // Process response
        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas");
            LoadingApi.instace.DisableLoading();
        });
    }


    /// <summary>
    /// Opens the materi at index arrayID of lastkelasdetailResponse.materials: stores the index for
    /// RefreshManageMateri, shows its minimum module count, copies its parsed ID and entry into
    /// lastMateriID and lastMateri, then loads the modules. The spinner shown here is hidden by
    /// FillManageMateriListModul's response.
    /// </summary>
    public void OpenManageMateri(int arrayID)
    {

        lastmaterintarrayid = arrayID;





        tminimumModulinmateri.text = "Minimum " + lastkelasdetailResponse.materials[arrayID].minimum_modul.ToString() + " Modul";
        LoadingApi.instace.showLoading();
        // If id_materi does not parse, lastMateriID, lastMateri and the title keep their earlier
        // values, and the module request below uses the earlier ID.
        try
        {
            lastMateriID = int.Parse(lastkelasdetailResponse.materials[arrayID].id_materi);
            lastMateri = lastkelasdetailResponse.materials[arrayID];
            tnamamateri.text = lastkelasdetailResponse.materials[arrayID].nama_materi;
        }
        catch { }




        FillManageMateriListModul();



    }

    /// <summary>
    /// Only logs the current materi and class IDs; no request is sent.
    /// </summary>
    public void DoCopyMateri()
    {
        Debug.Log("materiid:" + lastMateriID.ToString());
        Debug.Log("Kelas id" + idkelasTemp[selectedID].ToString());
    }
  

    /// <summary>
    /// Stores the materi ID in pendingConfirmID and asks for confirmation; DoPublishMateriKelas
    /// runs only when the dialog calls it back.
    /// </summary>
    public void PublishMateriKelas()
    {
        pendingConfirmID = lastMateriID.ToString();
        NotificationSystem.instance.ShowConfirmDialog(DoPublishMateriKelas, "Publikasikan Mapel Ini?",
            "Yakin ingin mempublikasikan Mapel ini?,Mapel akan terlihat oleh murid");
    }

    public GameObject panelManageKelas,panelManageMateri;

    public TMP_InputField tinputUSername;

    /// <summary>
    /// Publishes the materi held in pendingConfirmID for the stored user, then returns to the class
    /// panel and reloads GetKelasDetail so its card shows the published marker.
    /// </summary>
    public void DoPublishMateriKelas()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "publishmateri.php",
            SimpleForm = new Dictionary<string, string> { { "materikelasID", pendingConfirmID}, {"user_id", PlayerPrefs.GetString("id") } }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            // Process response

            LoadingApi.instace.DisableLoading();
            NotificationSystem.instance.ShowPopUpDialog("Sukses Publikasikan Mapel", "Mapel telah dipublikasikan!");

            panelManageKelas.gameObject.SetActive(true);
            panelManageMateri.gameObject.SetActive(false);
            GetKelasDetail();
        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Same confirmation pattern as publishing: the ID waits in pendingConfirmID until the dialog
    /// calls DoRemoveMateriKelas.
    /// </summary>
    public void RemoveMateriKelas()
    {
        pendingConfirmID = lastMateriID.ToString();
        NotificationSystem.instance.ShowConfirmDialog(DoRemoveMateriKelas, "Hapus Mapel Ini?",
            "Yakin ingin menghapus mapel ini dari kelas?,semua progress akan di reset!");
    }

    /// <summary>
    /// Back from the materi panel to the class panel; GetKelasDetail reloads so changes made in the
    /// materi panel show on the class cards.
    /// </summary>
    public void BackBtnOnMapel()
    {
        panelManageKelas.gameObject.SetActive(true);
        panelManageMateri.gameObject.SetActive(false);

        GetKelasDetail();
    }
     /// <summary>
     /// Back from the module panel to the materi panel; RefreshManageMateri(false) reloads the
     /// module list so additions or removals made meanwhile show up.
     /// </summary>
     public void BackBtnOnModul()
    {
        panelManageModul.gameObject.SetActive(false);
        panelManageMateri.gameObject.SetActive(true);

        RefreshManageMateri(false);

    }

    /// <summary>
    /// Deletes the materi in pendingConfirmID. A 'failed' result shows a fixed ownership message
    /// instead of the server's message and leaves the panels as they are; success returns to the
    /// class panel and reloads it.
    /// </summary>
    public void DoRemoveMateriKelas()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "deletematerikelas.php",
            SimpleForm = new Dictionary<string, string> { { "id_materi", pendingConfirmID}, {"user_id", PlayerPrefs.GetString("id") } }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            // Process response

            LoadingApi.instace.DisableLoading();

            if(res.result.Equals("failed"))
            {
                NotificationSystem.instance.ShowPopUpDialog("Gagal Hapus Mapel", "Mapel ini bukan milik anda!");
                return;
            }

            NotificationSystem.instance.ShowPopUpDialog("Sukses Hapus Mapel", "Mapel telah dihapus dari kelas!");

            panelManageKelas.gameObject.SetActive(true);
            panelManageMateri.gameObject.SetActive(false);
            GetKelasDetail();
            



        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }
    /// <summary>
    /// Takes the module ID as text and asks for confirmation before DoRemoveModulKelas sends it.
    /// </summary>
    public void RemoveModulKelas(string id)
    {
        pendingConfirmID = id;
        NotificationSystem.instance.ShowConfirmDialog(DoRemoveModulKelas, "Hapus Modul Ini?",
            "Yakin ingin menghapus modul ini dari materi?,semua progress akan di reset!");
    }

    /// <summary>
    /// Deletes the module in pendingConfirmID and reloads the materi panel, which also recounts
    /// modules against the minimum for the publish and copy buttons.
    /// </summary>
    public  void DoRemoveModulKelas()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "deletemodulkelas.php",
            SimpleForm = new Dictionary<string, string> { { "id_modul", pendingConfirmID}, {"user_id", PlayerPrefs.GetString("id") } }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            // Process response

            LoadingApi.instace.DisableLoading();
            NotificationSystem.instance.ShowPopUpDialog("Sukses Hapus Modul", "Modul telah dihapus dari materi!");
            RefreshManageMateri(false);




        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Index into lastkelasdetailResponse.materials of the materi open in the manage panel; set by
    /// OpenManageMateri and reused by RefreshManageMateri.
    /// </summary>
    public int lastmaterintarrayid;
    public GameObject panelManageModul;
    public GameObject panelAddEditModul;
    public GameObject buttonUploadPdf;
    public GameObject buttonEditYoutubeUrl;
    public GameObject buttonManageQuis;
    public TMP_InputField inputfieldModulname;
    public TMP_InputField inputfielddeskripsiModul;
    public GameObject panelLinkYoutube;
    public TMP_InputField inputfieldlinkYT;

    /// <summary>
    /// Add mode of the shared module panel, with the same child 6 and 7 toggle as the materi panel;
    /// inputs are not cleared here but by DoAddModul and DoEditModul after success.
    /// </summary>
    public void ShowAddModul()
    {
        panelAddEditModul.gameObject.SetActive(true);
        panelAddEditModul.transform.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Tambah Modul Baru";
        panelAddEditModul.transform.GetChild(1).GetChild(6).gameObject.SetActive(true);
        panelAddEditModul.transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
    }

    /// <summary>
    /// Prefills from lastmanageModulResponse, so DoOpenManageModul must have loaded the module; the
    /// description comes from its deskripsi_materi field.
    /// </summary>
    public void ShowEditModul()
    {
        //get data
        inputfieldModulname.text = lastmanageModulResponse.module.nama_modul;
        inputfielddeskripsiModul.text = lastmanageModulResponse.module.deskripsi_materi;

        panelAddEditModul.gameObject.SetActive(true);
        panelAddEditModul.transform.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Edit Modul";
        panelAddEditModul.transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
        panelAddEditModul.transform.GetChild(1).GetChild(7).gameObject.SetActive(true);
    }

    /// <summary>
    /// Prefills the link field with the module's current video link from the last module info
    /// response.
    /// </summary>
    public void ShowEditLinkYTPanel()
    {
        panelLinkYoutube.gameObject.SetActive(true);
        inputfieldlinkYT.text = lastmanageModulResponse.module.video_link_materi;
    }

    /// <summary>
    /// Saves the typed link for lastmodulid and reloads the module info, which decides whether the
    /// video button is shown.
    /// </summary>
    public void DoEditLinkYoutubeModul()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "setlinkyoutubemodul.php",
            SimpleForm = new Dictionary<string, string> { { "id", lastmodulid},
                                                                { "user_id", PlayerPrefs.GetString("id") },
                                                                    { "video_link_materi", inputfieldlinkYT.text}

            }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            NotificationSystem.instance.ShowPopUpDialog("Sukses Update", "Link Materi Video telah diupdate!");
            DoOpenManageModul();




        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }
    /// <summary>
    /// Adds a module to the open materi (lastMateriID) in the current class, clears the inputs, and
    /// reloads the materi panel so the new card and the module count used for publishing update.
    /// </summary>
    public void DoAddModul()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "addmodulkelas.php",
            SimpleForm = new Dictionary<string, string> { { "kelas_id", idkelasTemp[selectedID].ToString()},
                                                                { "owner_id", PlayerPrefs.GetString("id") },
                                                                    { "nama_modul", inputfieldModulname.text},
                                                                        {"deskripsi_modul", inputfielddeskripsiModul.text },
                                                                        {"materikelas_id", lastMateriID.ToString() }

            }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            // Process response

            LoadingApi.instace.DisableLoading();
            NotificationSystem.instance.ShowPopUpDialog("Sukses Menambahkan", "Modul telah ditambahkan ke materi ini");
            inputfieldModulname.text = "";
            inputfielddeskripsiModul.text = "";
            RefreshManageMateri(false);




        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Updates name and description of lastmodulid, clears the inputs and reloads its info so the
    /// panel labels show the new values.
    /// </summary>
    public void DoEditModul()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "updatemodulkelas.php",
            SimpleForm = new Dictionary<string, string> { { "id", lastmodulid},
                                                                { "owner_id", PlayerPrefs.GetString("id") },
                                                                    { "nama_modul", inputfieldModulname.text},
                                                                        {"deskripsi_materi", inputfielddeskripsiModul.text }

            }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            // Process response

            LoadingApi.instace.DisableLoading();
            NotificationSystem.instance.ShowPopUpDialog("Sukses Update", "Modul telah diupdate!");
            inputfieldModulname.text = "";
            inputfielddeskripsiModul.text = "";

            //refressh value
            DoOpenManageModul();


        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Shows a notice that the PDF file name must not contain spaces; the file dialog opens only
    /// from the confirm callback.
    /// </summary>
    public void UploadMateriModul()
    {
        NotificationSystem.instance.ShowConfirmDialog(OnConfirmUploadMateriModul, "Pemberitahuan",
            "Pastikan nama file PDF tidak memiliki spasi!<br><color=green>Contoh Benar: pdf1_pembelajaran1.pdf </color><color=red><br>Contoh Salah: pdf1 pembelajaran1.pdf");

      



    }

    /// <summary>
    /// Hands lastmodulid to UploadMateriPdfHelper on this GameObject, so the upload targets the
    /// module open in the manage panel.
    /// </summary>
    public void OnConfirmUploadMateriModul()
    {
        GetComponent<UploadMateriPdfHelper>().OpenFileDialog(lastmodulid);


    }

    /// <summary>
    /// ID of the module open in the manage panel, kept as text because every request sends it as a
    /// form value.
    /// </summary>
    public string lastmodulid;

    /// <summary>
    /// Stores the module ID and loads it; later refreshes call DoOpenManageModul directly to reuse
    /// the stored ID.
    /// </summary>
    public void OpenManageModul(int id)
    {
        lastmodulid = id.ToString();
        DoOpenManageModul();
    }
    public ManageModulResponse lastmanageModulResponse = new ManageModulResponse();

    /// <summary>
    /// Loads module info for lastmodulid and sets up the panel: the PDF button only when an upload
    /// link exists, carrying it in data1; manage-quiz with module and quiz IDs or add-quiz
    /// depending on ishavequis; the video button only when a link exists, carrying it as its URL.
    /// </summary>
    public void DoOpenManageModul()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getmodulinfo.php",
            SimpleForm = new Dictionary<string, string> { { "id", lastmodulid }

            }
        };
        RestClient.Post<ManageModulResponse>(currentRequest)
        .Then(res =>
        {
            
            // Process response

            lastmanageModulResponse = res;
            if (!lastmanageModulResponse.module.upload_link_materi.Equals("") || (lastmanageModulResponse.module.upload_link_materi !=""))
            {
                btnShowPdf.gameObject.SetActive(true);
                btnShowPdf.GetComponent<CardIDHelper>().data1 = lastmanageModulResponse.module.upload_link_materi;
            }else
            {
                btnShowPdf.gameObject.SetActive(false);
            }
            if (lastmanageModulResponse.module.ishavequis)
            {
                btnAddQuis.gameObject.SetActive(false);
                btnmanageQuis.gameObject.SetActive(true);
                // Both IDs are parsed to int; a non-numeric value throws inside the handler before
                // the labels below are set.
                btnmanageQuis.GetComponent<CardIDHelper>().id = int.Parse(lastmanageModulResponse.module.id);
                btnmanageQuis.GetComponent<CardIDHelper>().id2 = int.Parse(lastmanageModulResponse.module.id_quis);

            }
            else
            {
                btnAddQuis.gameObject.SetActive(true);
                btnmanageQuis.gameObject.SetActive(false);
            }
            if (!lastmanageModulResponse.module.video_link_materi.Equals("") || (lastmanageModulResponse.module.video_link_materi != ""))
            {
                btnShowYT.gameObject.SetActive(true);
                btnShowYT.GetComponent<OpenURL>().url = lastmanageModulResponse.module.video_link_materi;
            }
            else
            {
                btnShowYT.gameObject.SetActive(false);
            }
            if (!lastmanageModulResponse.module.video_link_materi.Equals("") || (lastmanageModulResponse.module.video_link_materi != ""))
            {
                btnShowYT.gameObject.SetActive(true);
                btnShowYT.GetComponent<OpenURL>().url = lastmanageModulResponse.module.video_link_materi;
            }
            else
            {
                btnShowYT.gameObject.SetActive(false);
            }
            LoadingApi.instace.DisableLoading();

            // Labels are filled from the same response after the spinner is hidden.
            tnamamodul.text = res.module.nama_modul;
            tdeskripsimodul.text = res.module.deskripsi_materi;

        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas");
            LoadingApi.instace.DisableLoading();
        });
    }


    public TextMeshProUGUI tnamamodul;
    public TextMeshProUGUI tdeskripsimodul;
    public GameObject btnShowPdf;
    public GameObject btnShowYT;
    public GameObject btnmanageQuis;
    public GameObject btnAddQuis;




    /// <summary>
    /// Creates a quiz for the loaded module; on success DoOpenManageModul reloads it, which swaps
    /// add-quiz for manage-quiz and hides the spinner shown here. Any request error is reported as
    /// the quiz probably existing already.
    /// </summary>
    public void CreateNewQuis()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest2;
        currentRequest2 = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "createquis.php",
            SimpleForm = new Dictionary<string, string> { { "id_modul", lastmanageModulResponse.module.id },
            { "id_user", PlayerPrefs.GetString("id") }}

        };
        RestClient.Post<ServerResponds>(currentRequest2)
        .Then(res =>
        {
            // Process response
            DoOpenManageModul();
        })
        .Catch(err =>
        {
            NotificationSystem.instance.ShowPopUpDialog("Error Membuat Quis", "Kemungkinan Quis Sudah Ada di modul ini!");
            LoadingApi.instace.DisableLoading();
        });
    }
        public TextMeshProUGUI tManagejumlahmurid;
    public GameObject cardmuridprefab;
    public GameObject cardmuridoot;
    public List<GameObject> tempcardmurid = new List<GameObject>();

    /// <summary>
    /// Lists the students of the current class: the count label uses the number of returned users,
    /// and each card shows the username with the user ID in data1 of its first button.
    /// </summary>
    public void GetManageMurid()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest2;
        currentRequest2 = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getlistmuridkelas.php",
            SimpleForm = new Dictionary<string, string> { { "id_kelas", idkelasTemp[selectedID].ToString() } }

             };
          RestClient.Post<MuridListResponse>(currentRequest2)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            tManagejumlahmurid.text = "Total " + res.users.Count.ToString() + " Murid";
            //try create some card
            foreach (var item in tempcardmurid)
            {
                Destroy(item.gameObject);


            }

            tempcardmurid.Clear();

            foreach (var item in res.users)
            {



                GameObject temp = Instantiate(cardmuridprefab);

                temp.transform.SetParent(cardmuridoot.transform, false);
                temp.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.username;
                temp.transform.GetChild(1).GetChild(0).GetComponent<CardIDHelper>().data1 = item.user_id;

                temp.gameObject.SetActive(true);
                tempcardmurid.Add(temp);
            }

            // Process response
        })
        .Catch(err =>
        {
            Debug.LogError("eror create keas");
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// ID waiting for a confirmation dialog; each prompt method sets it and its confirm callback
    /// reads it, so a later prompt replaces an earlier unanswered one.
    /// </summary>
    string pendingConfirmID;

    /// <summary>
    /// Prompt step of student removal; the ID waits in pendingConfirmID until the dialog calls
    /// back.
    /// </summary>
    public void RemoveMurid(string userID)
    {
        pendingConfirmID = userID;
        // Every other confirm dialog here is handed a method without parameters, so this passes
        // the parameterless RemoveMurid overload below, not this one.
        NotificationSystem.instance.ShowConfirmDialog(RemoveMurid, "Hapus Murid Ini?",
            "Yakin ingin menghapus murid ini dari kelas?,semua progress akan di reset!");
    }

    /// <summary>
    /// Removes the student in pendingConfirmID from the current class on behalf of the stored user;
    /// 'failed' shows the server's message, success reloads the roster.
    /// </summary>
    public void RemoveMurid()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "removemuridkelas.php",
            SimpleForm = new Dictionary<string, string> { { "id_kelas", idkelasTemp[selectedID].ToString() },
                                                            { "id_user", PlayerPrefs.GetString("id") },
                                                            { "id_murid", pendingConfirmID } }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            if (res.result.Equals("failed"))
            {
                NotificationSystem.instance.ShowPopUpDialog("Gagal Hapus Murid", res.message);
                return;
            }
            NotificationSystem.instance.ShowPopUpDialog("Sukses Hapus Murid", "Murid telah dihapus dari kelas!");
            GetManageMurid();
        })
        .Catch(err =>
        {
            Debug.LogError("eror remove murid:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Returns the player to lastPost saved by JumpToKelas, with control frozen and the spinner
    /// shown for the 4 seconds waitForS waits.
    /// </summary>
    public void TPBack()
    {
        GameManager._instace.DisableControll(false, true);
        StartCoroutine(waitForS());
        LoadingApi.instace.showLoading();

        
    }
    IEnumerator waitForS()
    {
        Debug.Log("TP");
        GameManager._instace._currentPlayer.gameObject.transform.position = lastPost;
        yield return new WaitForSeconds(4);
        LoadingApi.instace.DisableLoading();
        GameManager._instace.EnableControll();
      
    }

    public GameObject listmateriPanel;

    public GameObject rootlistmateri;

    public GameObject cardprefablistmateri;

    public List<GameObject> tempcardListMateri;

    /// <summary>
    /// Materials of the class for the student view; OpenListModul reads a materi by the position
    /// stored as id2 on each card.
    /// </summary>
    public ListMateriKelasResponse listMateriKelasResponse;

    public GameObject materiDumy1;

    /// <summary>
    /// Student view of the class materials. Resets the certificate counters and hides its button
    /// before the request, so a reopened list starts from zero, then builds one card per materi and
    /// starts a separate progress request for each.
    /// </summary>
    public void OpenListMateriDumy()
    {

        totalMapel = 0;
        totalMapelDone = 0;
        btnDownloadSertif.gameObject.SetActive(false);

        foreach (var item in tempcardListMateri)
        {
            Destroy(item.gameObject);


        }

        tempcardListMateri.Clear();


        listmateriPanel.gameObject.SetActive(true);

        if (!GameManager._instace._playerDisableControl)
            GameManager._instace.DisableControll(true, false);

        LoadingApi.instace.showLoading();
        RequestHelper currentRequest2;
        currentRequest2 = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getmaterikelas.php",
            SimpleForm = new Dictionary<string, string> { { "id_kelas", idkelasTemp[selectedID].ToString() } }

        };
        RestClient.Post<ListMateriKelasResponse>(currentRequest2)
        .Then(res =>
        {
            // totalMapel is set before any progress response can count toward it, because those
            // requests only start inside this loop.
            totalMapel = res.materials.Count;
            listMateriKelasResponse = res;
            int iddd = 0;
            foreach (var item in res.materials)
            {

                GameObject temp = Instantiate(cardprefablistmateri);
                temp.transform.SetParent(rootlistmateri.transform, false);
                tempcardListMateri.Add(temp);
                temp.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = item.nama_materi;
                temp.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = item.guru_name + "<br>" + item.jadwal;
                // id holds the materi ID parsed to int and id2 the card's position in
                // res.materials, the two values OpenListModul takes.
                temp.GetComponent<CardIDHelper>().id = int.Parse(item.id_materi);
                temp.GetComponent<CardIDHelper>().id2 = iddd;
                temp.gameObject.SetActive(true);
                iddd++;

                //get perc

                GetPercentageEachCard(item.id_materi, temp);
            }

            // The spinner goes away once the cards exist, while the per-card progress requests may
            // still be running.
            LoadingApi.instace.DisableLoading();
            // Process response
        })
        .Catch(err =>
        {
            Debug.Log("Error Getting player claass" + err.Message);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Materi ID of the list opened last, as text; passed as the first argument when the
    /// certificate link is built.
    /// </summary>
    public string Muridmaterikelas_idlast;
    public string MuridModulIdlast;

    /// <summary>
    /// Number of materials in the list and of those whose progress reached 100%, compared by
    /// OnGetProgres.
    /// </summary>
    public int totalMapel = 0;
    public int totalMapelDone = 0;

    /// <summary>
    /// Fetches the modules of one materi with this user's completion flags, fills the card's
    /// progress bar at child 4, shows child 3 when complete and reports to OnGetProgres. A failed
    /// request only logs, so that materi is never counted as done.
    /// </summary>
    public void GetPercentageEachCard(string materiID,GameObject card)
    {
        Debug.Log("Geting Card Perce:" + materiID);
        RequestHelper currentRequest2;
        currentRequest2 = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getlistmodulandinfo.php",
            SimpleForm = new Dictionary<string, string> { { "materikelas_id", materiID.ToString() },
                                                            { "user_id", PlayerPrefs.GetString("id") }}
        };
        RestClient.Post<ListModulKelasResponse>(currentRequest2)
        .Then(res =>
        {
            // Process response
            int tot = 0;
            int numDone = 0;
            foreach (var item in res.modules)
            {
                if(item.is_complete)
                numDone++;
                tot++;

            }

            // Integer percentage against the minimum, with 0 read as 3. Example: 2 complete of
            // minimum 4 gives 200/4 = 50; 2 complete with minimum 0 gives 200/3 = 66; 5 complete
            // of minimum 4 gives 125, which still counts as done.
            int percent = (numDone * 100) / (res.minimum_modules == 0 ? 3 : res.minimum_modules);

            card.transform.GetChild(4).GetComponent<ProgressBar>().currentPercent = percent;
            card.transform.GetChild(4).GetComponent<ProgressBar>().ChangeValue(percent);
            Debug.Log("Percent:" + percent.ToString()+"%");

            if(percent >= 100) 
            {
                card.transform.GetChild(3).gameObject.SetActive(true);

                OnGetProgres(true);

            }
            else
            {
                OnGetProgres(false);
            }


        })
        .Catch(err =>
        {
            Debug.Log(err);

        });
    }

    /// <summary>
    /// Called once per finished progress request. The certificate button is shown and its link
    /// rebuilt only when the done count equals the materi count, so whichever completed materi
    /// reports last turns it on; any incomplete report hides it.
    /// </summary>
    public void OnGetProgres(bool complete)
    {
        if(complete)
        totalMapelDone++;

        if(totalMapelDone == totalMapel)
        {
            btnDownloadSertif.gameObject.SetActive(true);
            // Link is ApiBase, the download script and e= followed by the escaped certificate
            // text; escaping keeps the '+', '/' and '=' a Base64 string can hold intact in the
            // query.
            btnDownloadSertif.GetComponent<OpenURL>().url = AuthManager.instance.domainSetting.ApiBase +
                "downloadsertifikat.php?e=" +
                Uri.EscapeDataString(GetSertifDownloadLink(Muridmaterikelas_idlast, "",AuthManager.instance.fullname, lastKelasName));
        }
        else
        {
            btnDownloadSertif.gameObject.SetActive(false);
        }
    }

    public GameObject btnDownloadSertif;

    /// <summary>
    /// Shared by the manage view (set in OpenManageMateri) and the student view (set in
    /// OpenListModul); whichever ran last decides which materi later calls use.
    /// </summary>
    public int lastMateriID;

    /// <summary>
    /// Reloads the student module list with the materi and position stored by the last
    /// OpenListModul.
    /// </summary>
    public void RefreshListModul()
    {
        OpenListModul(lastMateriID, lastArrayID);
    }
    private int lastArrayID;

    /// <summary>
    /// Shows the module detail panel, reloads the module list and sets lastopenReviewWhenComplete,
    /// which the list's response handler reads when it arrives, after this method has returned, to
    /// open the quiz review list.
    /// </summary>
    public void OpenReviewPanel()
    {
        detailmodulpanel.gameObject.SetActive(true);
        OpenListModul(lastMateriID, lastArrayID);
        lastopenReviewWhenComplete = true;
    }

    public GameObject listmodulPanel;
    public GameObject rootListmodul;
    public GameObject cardprefablistmodul;
    public List<GameObject> tempcardListModul;
    public ListModulKelasResponse listModulKelasResponse;

    /// <summary>
    /// Student view of one materi: materiID is the server ID and arrayID its position in
    /// listMateriKelasResponse.materials, so OpenListMateriDumy must have loaded first. Stores both
    /// for RefreshListModul, names the panel and puts the materi name into lastKelasName for the
    /// certificate text.
    /// </summary>
    public void OpenListModul(int materiID,int arrayID)
    {


        lastMateriID = materiID;
        Muridmaterikelas_idlast = materiID.ToString();
        lastArrayID=arrayID;

        listmodulPanel.gameObject.SetActive(true);
        listmodulPanel.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = listMateriKelasResponse.materials[arrayID].nama_materi;

        lastKelasName = listMateriKelasResponse.materials[arrayID].nama_materi;

        foreach (var item in tempcardListModul)
        {
            Destroy(item.gameObject);

        }

        tempcardListModul.Clear();

        LoadingApi.instace.showLoading();
        RequestHelper currentRequest2;
        currentRequest2 = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getlistmodulandinfo.php",
            SimpleForm = new Dictionary<string, string> { { "materikelas_id", materiID.ToString() },
                                                            { "user_id", PlayerPrefs.GetString("id") }}
        };
        RestClient.Post<ListModulKelasResponse>(currentRequest2)
        .Then(res =>
        {
            listModulKelasResponse = res;
            int idarray = 0;
            int numDone = 0;
            foreach (var item in listModulKelasResponse.modules)
            {
                if(item.is_complete)
                {
                    numDone++;
                }

                GameObject temp = Instantiate(cardprefablistmodul);
                temp.transform.SetParent(rootListmodul.transform, false);
                tempcardListModul.Add(temp);
                temp.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.nama_modul;
                // id is the card's position in modules, the index OpenDetailModul takes.
                temp.transform.GetChild(1).GetChild(0).GetComponent<CardIDHelper>().id = idarray;

                if(item.is_complete)
                {
                    temp.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
                }

                temp.gameObject.SetActive(true);
                idarray++;
            }

            //get percentage

            int hasil = (numDone * 100) / (res.minimum_modules == 0 ? 3 : res.minimum_modules);
            // Same rule as GetPercentageEachCard: 3 complete of minimum 3 gives 300/3 = 100.
            progressbarComplete.value = hasil;
            tprogressComplete.text = "Progres " + hasil.ToString() + " %";

            //display download btn
            if(hasil < 100)
            {
                // Below 100% the certificate link is cleared and its card hidden; at 100% or more
                // nothing here changes them.
                ButtonDownloadSertif.GetComponent<OpenURL>().url = "";
                cardDownloadsertif.gameObject.SetActive(false);

            }
            // Cleared right after use so a later refresh does not reopen the review list.
            if (lastopenReviewWhenComplete)
                ShowReviewQuisList();

            lastopenReviewWhenComplete = false;
            // Process response
            LoadingApi.instace.DisableLoading();
        })
        .Catch(err =>
        {
            Debug.Log("Error Getting player claass" + err.Message);
            LoadingApi.instace.DisableLoading();
        });
    }
    public UnityEngine.UI.Slider progressbarComplete;
    public TextMeshProUGUI tprogressComplete;

    public GameObject ButtonDownloadSertif;
    public GameObject cardDownloadsertif;

    /// <summary>
    /// Builds the certificate text from the player name and class name only: name length, '|',
    /// name, then class name, UTF-8 encoded to Base64. Example: 'Player' and 'Math' give
    /// '6|PlayerMath' before encoding; the length prefix marks where the name ends and the class
    /// name begins. userID and materiId are not read.
    /// </summary>
    private string GetSertifDownloadLink(string userID, string materiId, string playerName,string KelasName)
    {

        string P = playerName.Length.ToString() + "|" + playerName + KelasName;

        string encodedText = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(P));
        Debug.Log(encodedText);

        

        return encodedText;

    }

    /// <summary>
    /// Holds the materi name set in OpenListModul; used as the class name in the certificate text.
    /// </summary>
    public string lastKelasName;

    public string lastmodulquisid;
    public GameObject detailmodulpanel;
    public GameObject buttonpanelmodul;
    public TextMeshProUGUI tnamaModul, tdeskripsiModul,tclassName;


    /// <summary>
    /// Set by OpenReviewPanel so the next OpenListModul response also opens the quiz review list.
    /// </summary>
    private bool lastopenReviewWhenComplete;
    /// <summary>
    /// Opens one module by its position in listModulKelasResponse.modules: stores its quiz ID,
    /// module ID and name, fills the panel, and shows the PDF (child 1), video (child 2) and quiz
    /// (child 3) buttons only when the matching field is not empty, each carrying its value. Ends
    /// by fetching the user's past attempts for that quiz.
    /// </summary>
    public void OpenDetailModul(int modulArrayId)
    {
        lastmodulquisid = "";
        lastmodulquisid = listModulKelasResponse.modules[modulArrayId].id_quis;
        MuridModulIdlast = listModulKelasResponse.modules[modulArrayId].id_modul;
        detailmodulpanel.gameObject.SetActive(true);
        tnamaModul.text = listModulKelasResponse.modules[modulArrayId].nama_modul;
        lastmodulname = listModulKelasResponse.modules[modulArrayId].nama_modul;
        tdeskripsiModul.text = listModulKelasResponse.modules[modulArrayId].deskripsi_materi;
        buttonpanelmodul.transform.GetChild(1).gameObject.SetActive((listModulKelasResponse.modules[modulArrayId].upload_link_materi != "") ||
            (!listModulKelasResponse.modules[modulArrayId].upload_link_materi.Equals(""))); //pdf

        buttonpanelmodul.transform.GetChild(1).gameObject.GetComponent<CardIDHelper>().data1 =
            listModulKelasResponse.modules[modulArrayId].upload_link_materi;

        buttonpanelmodul.transform.GetChild(2).gameObject.SetActive((listModulKelasResponse.modules[modulArrayId].video_link_materi != "") ||
            (!listModulKelasResponse.modules[modulArrayId].video_link_materi.Equals(""))); //yt

        buttonpanelmodul.transform.GetChild(2).gameObject.GetComponent<OpenURLWithAttemp>().url =
            listModulKelasResponse.modules[modulArrayId].video_link_materi;

        // The video button gets a reference to this manager alongside its URL.
        buttonpanelmodul.transform.GetChild(2).gameObject.GetComponent<OpenURLWithAttemp>().kelasManager = this;

        buttonpanelmodul.transform.GetChild(3).gameObject.SetActive((listModulKelasResponse.modules[modulArrayId].id_quis != "")||
            (!listModulKelasResponse.modules[modulArrayId].id_quis.Equals(""))); //quis

        buttonpanelmodul.transform.GetChild(3).gameObject.GetComponent<CardIDHelper>().data1=


            listModulKelasResponse.modules[modulArrayId].id_quis;

        //get review quis

        GetReviewQuis(lastmodulquisid);
    }


    public GameObject reviewQuisPanel;
    //button review quis
    public void ShowReviewQuisList()
    {
        // Builds one card per past attempt from lastReviewQuisRespons, so GetReviewQuis must have
        // answered first; each card shows date and score, and its child 4 gets the attempt's index
        // in info_attempt.
        reviewPanel.gameObject.SetActive(true);

        foreach (var item in tempcardListReviewQuis)
        {
            Destroy(item.gameObject);

        }

        tempcardListReviewQuis.Clear();
        int idarr = 0;
        foreach (var item in lastReviewQuisRespons.info_attempt)
        {
            
            GameObject temp = Instantiate(cardprefablistreviewQuis);
            temp.transform.SetParent(rootlistReviewQuis.transform, false);
            temp.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = item.complete_date;
            temp.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = item.skor.ToString();
            temp.transform.GetChild(4).GetComponent<CardIDHelper>().id = idarr;
            temp.gameObject.SetActive(true);
            tempcardListReviewQuis.Add(temp);
            idarr++;
        }
    }

    /// <summary>
    /// Loads the user's attempts for a quiz and shows the review button at child 4 of the module
    /// button panel only when there is at least one attempt.
    /// </summary>
    public void GetReviewQuis(string id_quis)
    {
        Debug.Log("geting reviw");
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getreviewquis.php",
            SimpleForm = new Dictionary<string, string> { { "id_quis", id_quis },
                                                            { "id_user", PlayerPrefs.GetString("id") }}
        };
        RestClient.Post<ReviewQuisListResponse>(currentRequest)
        .Then(res =>
        {
            lastReviewQuisRespons = res;
            

            LoadingApi.instace.DisableLoading();

            if (lastReviewQuisRespons.info_attempt.Count > 0)
            {
                buttonpanelmodul.transform.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                buttonpanelmodul.transform.GetChild(4).gameObject.SetActive(false);
            }

            LoadingApi.instace.DisableLoading();

            // Process response
        })
        .Catch(err =>
        {
            Debug.Log("Error Getting player claass" + err.Message);
            LoadingApi.instace.DisableLoading();
        });
    }

    public GameObject reviewPanel;
    public GameObject rootlistReviewQuis;

    public GameObject cardprefablistreviewQuis;

    public List<GameObject> tempcardListReviewQuis;
    public ReviewQuisListResponse lastReviewQuisRespons;

    /// <summary>
    /// Adds a student by typed username to the current class; 'failed' shows the server's message
    /// and keeps the typed name, success clears it and reloads the roster.
    /// </summary>
    public void AddMuridKelas()
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "addmuridkelas.php",
            SimpleForm = new Dictionary<string, string> { { "id_kelas", idkelasTemp[selectedID].ToString() },
                                                            { "id_user", PlayerPrefs.GetString("id") },
                                                            { "username", tinputUSername.text } }
        };
        RestClient.Post<ServerResponds>(currentRequest)
        .Then(res =>
        {
            LoadingApi.instace.DisableLoading();
            if (res.result.Equals("failed"))
            {
                NotificationSystem.instance.ShowPopUpDialog("Gagal Menambahkan Murid", res.message);
                return;
            }
            NotificationSystem.instance.ShowPopUpDialog("Sukses Menambahkan Murid", "Murid telah ditambahkan ke kelas!");
            tinputUSername.text = "";
            GetManageMurid();
        })
        .Catch(err =>
        {
            Debug.LogError("eror add murid:" + err);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Starts an attempt on the server and hands the returned questions, together with
    /// lastmodulname from OpenDetailModul, to QuisManager on this GameObject.
    /// </summary>
    public void AttempQuis(string id_quis)
    {
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest2;
        currentRequest2 = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "attemptquis.php",
            SimpleForm = new Dictionary<string, string> { { "id_quis", id_quis },
                                                            { "id_user", PlayerPrefs.GetString("id") }}
        };
        RestClient.Post<ListSoalQuisResponse>(currentRequest2)
        .Then(res =>
        {
            GetComponent<QuisManager>().StartAttempt(res, lastmodulname);
            LoadingApi.instace.DisableLoading();

            // Process response
        })
        .Catch(err =>
        {
            Debug.Log("Error Getting player claass" + err.Message);
            LoadingApi.instace.DisableLoading();
        });
    }

    /// <summary>
    /// Module name stored by OpenDetailModul for the quiz attempt screen.
    /// </summary>
    private string lastmodulname;

}
