/*
 * Controls one image button (add/edit, delete or view) for one answer option, a to e, of a quiz
 * question being edited in ManageQuisManager. Init reads that question from
 * manageQuis.currentdetailQuisResponse at the given index. It maps the option letter to its answer
 * input field and extracted image name, then shows or hides the button and the field by button
 * type and add mode. Removing and uploading both start with a confirmation dialog. Removal posts
 * to the server and then refreshes the editor for the question's id and index; an upload is handed
 * to UploadGambarOpsiQuisHelper. OnDoneUploadGambar then does the same refresh.
 */
using Proyecto26;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ButtonOpsiImageQuizManageHelper : MonoBehaviour
{
    public enum TypeButon
    {
        ADDEDIT, DELETE, LIHAT
    }
    public string opsi;
    public string gambarurl ="";
    public TypeButon typeButon;
    public ManageQuisManager manageQuis;
    public TMP_InputField selectedEditText;
    /// <summary>
    /// Set only by Init when it receives data; every other method indexes the questions with it, so
    /// Init must run with data first.
    /// </summary>
    public int indexTemp;

    public void Init(int indextemps, SoalJawabanQuis soalJawabanQuis,bool addmode)
    {

        Debug.Log("init");
        // The soalJawabanQuis argument is only checked for null; the option's data is read from
        // manageQuis at indextemps.
        if (soalJawabanQuis != null)
        {
            indexTemp = indextemps;
            // Reset so an image name from a previous question does not carry over. An unmatched
            // opsi leaves it as this empty string, which is not null.
            gambarurl = "";
            switch (opsi)
            {
                case "a":
                    string jawaban = manageQuis.currentdetailQuisResponse.questions[indexTemp].jawaban1;
                    selectedEditText = manageQuis.tjawaban1;
                    gambarurl = QuisManager.ExtractNamaFileGambar(manageQuis.currentdetailQuisResponse.questions[indexTemp].jawaban1);
                    
                    Debug.Log(jawaban);
                    Debug.Log(gambarurl);
                    break;
                case "b":
                    selectedEditText = manageQuis.tjawaban2;
                    gambarurl = QuisManager.ExtractNamaFileGambar(manageQuis.currentdetailQuisResponse.questions[indexTemp].jawaban2);
                    break;
                case "c":
                    selectedEditText = manageQuis.tjawaban3;
                    gambarurl = QuisManager.ExtractNamaFileGambar(manageQuis.currentdetailQuisResponse.questions[indexTemp].jawaban3);
                    break;
                case "d":
                    selectedEditText = manageQuis.tjawaban4;
                    gambarurl = QuisManager.ExtractNamaFileGambar(manageQuis.currentdetailQuisResponse.questions[indexTemp].jawaban4);
                    break;
                case "e":
                    selectedEditText = manageQuis.tjawaban5;
                    gambarurl = QuisManager.ExtractNamaFileGambar(manageQuis.currentdetailQuisResponse.questions[indexTemp].jawaban5);
                    break;
                default:
                    break;
            }

            // With no image name (null), the add/edit button reads "Tambah Gambar" and the text
            // answer field stays visible. With an image it reads "Ganti Gambar" and the field is
            // hidden. In add mode the button is hidden either way.
            switch (typeButon)
            {
                case TypeButon.ADDEDIT:
                    if (addmode)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        if (gambarurl == null)
                        {
                            gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "Tambah Gambar";
                            selectedEditText.gameObject.SetActive(true);


                        }
                        else
                        {
                            Debug.Log(" ADA Gambar disable!");
                            gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "Ganti Gambar";
                            selectedEditText.gameObject.SetActive(false);
                        }
                        gameObject.SetActive(true);
                    }
                    break;
                case TypeButon.DELETE:
                // DELETE and LIHAT share this branch: the button is visible only outside add mode
                // and only when an image name exists; the answer field is left as it is.
                default:
                    if (addmode)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        if (gambarurl == null)
                        {
                            gameObject.SetActive(false);
                        }
                        else
                        {
                            gameObject.SetActive(true);
                        }
                    }
                    break;
            }
        }
        else
        {
            // Without data, the last linked field and all five answer fields are made visible
            // again and this button is hidden.
            selectedEditText ?.gameObject.SetActive(true);
            manageQuis.tjawaban1.gameObject.SetActive(true);
            manageQuis.tjawaban2.gameObject.SetActive(true);
            manageQuis.tjawaban3.gameObject.SetActive(true);
            manageQuis.tjawaban4.gameObject.SetActive(true);
            manageQuis.tjawaban5.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }

    }

    public void OpenRemoveGambarOpsiQuis()
    {
        // The delete request runs only if the user confirms.
        NotificationSystem.instance.ShowConfirmDialog(DoRemoveGambarSoalQuis, "Hapus Gambar Opsi Quis " + opsi + "?", "Yakin ingin menghapus gambar opsi quis " + opsi + "?");
    }

    public void DoRemoveGambarSoalQuis()
    {
        LoadingApi.instace.showLoading();
        // The server is told which question (its id), which option letter and which user.
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "deleteimageoptionquis.php",
            SimpleForm = new Dictionary<string, string>
        {
             {"id",manageQuis.currentdetailQuisResponse.questions[indexTemp].id },
             { "opsi",opsi },
            {"id_user",PlayerPrefs.GetString("id") }

        }

        };


        RestClient.Post<ServerResponds>(currentRequest).Then(
            res =>
            {
                LoadingApi.instace.DisableLoading();
                NotificationSystem.instance.ShowPopUpDialog("Sukses Hapus Gambar Opsi Quis " + opsi, "Gambar Opsi Quis " + opsi +" telah dihapus");

                // The question id is a string in the response and is parsed to int for the
                // refresh, together with the stored index.
                int id = int.Parse(manageQuis.currentdetailQuisResponse.questions[indexTemp].id);
                manageQuis.RefreshManageQuisAndShowUpdateOnEdit(id, indexTemp);

            }).Catch(err =>
            {
                LoadingApi.instace.DisableLoading();
            });
    }


    /// <summary>
    /// Runs after an upload and refreshes the question exactly as a removal does, using the
    /// indexTemp stored by Init.
    /// </summary>
    public void OnDoneUploadGambar(string filename)
    {

        int id = int.Parse(manageQuis.currentdetailQuisResponse.questions[indexTemp].id);
        Debug.Log(id);

        Debug.Log(indexTemp);
        manageQuis.RefreshManageQuisAndShowUpdateOnEdit(id, indexTemp);
    }
    public void OpenUploadGambarQuis()
    {

        NotificationSystem.instance.ShowConfirmDialog(OnConfirmUploadGambarQuis, "Pemberitahuan", "Pastikan file gambar tidak lebih dari 15 MB,disarankan file opsi gambar lebar nya tidak lebih dari 700 px");

    }
    public void OnConfirmUploadGambarQuis()
    {
        // The upload dialog gets the question id, the option letter and this component.
        manageQuis.GetComponent<UploadGambarOpsiQuisHelper>().OpenFileDialog(manageQuis.currentdetailQuisResponse.questions[indexTemp].id, opsi, this);

    }



    /// <summary>
    /// Click entry points; each opens its confirmation dialog rather than acting at once.
    /// </summary>
    public void AddEditGambar()
    {
        OpenUploadGambarQuis();
    }
    public void DeleteGambar()
    {
        OpenRemoveGambarOpsiQuis();
    }
    public void LihatGambar()
    {
        Debug.Log("menampilkan "+ gambarurl);
        // The value shown is the name extracted in Init, not a value read again from the response.
        ImageDisplayer.instace.ShowImage(gambarurl, "Gambar Pada Opsi " + opsi);

    }

}
