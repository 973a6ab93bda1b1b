/*
 * On the module's video button, posts an attempt to attemptmaterivideo.php with the material and
 * module ids read from KelasManager and the stored user id, then opens the link without waiting
 * for the reply.
 */
using Proyecto26;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The module's video button: records the student's attempt of the module's video, as
/// PDFMateriDisplayer does for the PDF, and opens the video link.
/// </summary>
public class OpenURLWithAttemp : MonoBehaviour
{
    public string url;
    public KelasManager kelasManager;

    public void Openurl()
    {
        // The request is only started here and Application.OpenURL runs at once, so the link opens
        // whether or not the attempt gets recorded.
        DoAttemptMateri();
        Application.OpenURL(url);
    }

    public void DoAttemptMateri()
    {
        Debug.Log("materikelas_id:" + kelasManager.Muridmaterikelas_idlast + " modulkelas_id:" + kelasManager.MuridModulIdlast + " user_id:" + PlayerPrefs.GetString("id"));
        LoadingApi.instace.showLoading();
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "attemptmaterivideo.php",
            SimpleForm = new Dictionary<string, string>()
                {
                    {"materikelas_id",kelasManager.Muridmaterikelas_idlast},
                    {"modulkelas_id",kelasManager.MuridModulIdlast},
                    {"user_id",PlayerPrefs.GetString("id")},
                }
        };

        // Success or failure both only end the loading overlay; a failed request is also logged.
        RestClient.Post<ServerResponds>(currentRequest)
           .Then(res =>
            {
                LoadingApi.instace.DisableLoading();
            })
            .Catch(err =>
            {
                Debug.LogError("eror attempt video:" + err);
                LoadingApi.instace.DisableLoading();
            });
    }
}
