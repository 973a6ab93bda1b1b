/*
 * Copies the subject material currently open in KelasManager from its class into another class the
 * user picks. OpenPanel shows the panel and loads the user's class list into the dropdown. The
 * list also fills ToidkelasTemp, whose ids line up with the dropdown options by index. Duplikasi
 * asks for confirmation with the material and class names. DoDouplikasi then posts the source
 * class id, target class id and material id, and shows the server's message if the copy fails.
 */
using Proyecto26;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class CopyMapelManager : MonoBehaviour
{
    public Button buttonDupe;
    public TMP_Dropdown dropdownkelas;
    public KelasListResponse kelasListResponse;
    public KelasManager kelasManager;
    public GameObject panel;
    private void Start()
    {
      
       kelasManager = gameObject.GetComponent<KelasManager>();
    }


    /// <summary>
    /// Kept parallel to dropdownkelas.options and kelasListResponse.kelas, so dropdownkelas.value
    /// indexes all three.
    /// </summary>
    public List<int> ToidkelasTemp  = new List<int>();
    public void OpenPanel()
    {
        panel.gameObject.SetActive(true);
        GetAllKelas();
    }
    void GetAllKelas()
    {
        // Everything is cleared so reopening the panel does not append options a second time. The
        // button stays disabled until at least one class arrives, so an empty list leaves it
        // disabled.
        buttonDupe.interactable = false;
        dropdownkelas.options.Clear();
        ToidkelasTemp.Clear();

       LoadingApi.instace.showLoading();

        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getkelaslist.php",
            SimpleForm = new Dictionary<string, string> {
        {
          "user_id", PlayerPrefs.GetString("id")
        }
      }
        };
        RestClient.Post<KelasListResponse>(currentRequest)
           .Then(res =>
           {
               kelasListResponse = res;

               foreach(Kelas k in res.kelas) {

                    TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData();
                    option.text = k.nama_kelas;
                    dropdownkelas.options.Add(option);
                    buttonDupe.interactable = true;

                    ToidkelasTemp.Add(k.id_kelas);
                }

                dropdownkelas.Select();

                // The dropdown's caption is updated after its options are replaced from code.
                dropdownkelas.RefreshShownValue();
                LoadingApi.instace.DisableLoading();

           }).Catch(err =>
          {
              Debug.Log("Error Getting player claass" + err.Message);
              LoadingApi.instace.DisableLoading();
          });
    }






    public void Duplikasi()
    {

        // The material name comes from the array position lastmaterintarrayid, while the id sent
        // to the server is lastMateriID.
        string materiname = kelasManager.lastkelasdetailResponse.materials[kelasManager.lastmaterintarrayid].nama_materi;
        string fromkelasname = kelasManager.lastkelasdetailResponse.nama_kelas;

        string tokelasname =kelasListResponse.kelas[dropdownkelas.value].nama_kelas;

         NotificationSystem.instance.ShowConfirmDialog(DoDouplikasi, "Duplikasi Mapel " + materiname + " ?", "Duplikasi Mapel Ini Dari Kelas "+ fromkelasname +" Ke Kelas "+ tokelasname +"?,Mapel yang diduplikasi akan dipublish langsung!");

     }





    private void DoDouplikasi()
    {
        // The panel closes before the request so the popup appears over the class screen.
        panel.gameObject.SetActive(false);
        string materiname = kelasManager.lastkelasdetailResponse.materials[kelasManager.lastmaterintarrayid].nama_materi;
        string fromkelasname = kelasManager.lastkelasdetailResponse.nama_kelas;

        string tokelasname = kelasListResponse.kelas[dropdownkelas.value].nama_kelas;

        






        // The source id is KelasManager's class at selectedID; with selectedID 2 it is
        // idkelasTemp[2].
        string fromidkelas = kelasManager.idkelasTemp[kelasManager.selectedID].ToString();
        string toidkelas = ToidkelasTemp[dropdownkelas.value].ToString();
        string selected_materikelasid = kelasManager.lastMateriID.ToString();

        Debug.Log("selected_materikelasid:" + selected_materikelasid);

        Debug.Log("from Kelas id" + fromidkelas);
        Debug.Log("toidkelas " + toidkelas);
        LoadingApi.instace.showLoading();

        RequestHelper currentRequest;
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "copymapel.php",
            SimpleForm = new Dictionary<string, string> {
        {"fromidkelas", fromidkelas },
        {"toidkelas", toidkelas },
        {"selected_materikelasid",selected_materikelasid },
        {"id_user", PlayerPrefs.GetString("id") }

      }
        };
        RestClient.Post<ServerResponds>(currentRequest)
           .Then(res =>
           {
               // Any result other than "success" counts as failure and shows the server's message.
               // Network or parse errors go to Catch, which only logs and hides the loading
               // overlay.
               if (res.result.Equals("success") || res.result == "success")
               {
                   NotificationSystem.instance.ShowPopUpDialog("Sukses Duplikasi Mapel ", "Mapel " + materiname + " telah diduplikasi ke kelas " + tokelasname+"<br>jika mau anda bisa mengeceknya sekarang!");
               }
               else
               {
                   NotificationSystem.instance.ShowPopUpDialog("Gagal Duplikasi Mapel ",res.message);
               }
               LoadingApi.instace.DisableLoading();

           }).Catch(err =>
           {
               Debug.LogError("eror copy  mapel :" + err);
               LoadingApi.instace.DisableLoading();
           });


     


    }
}
