/*
 * Serializable response wrapping one ManageModulDetail; module is pre-created so a freshly
 * constructed response has no null module, and ishavequis is the only non-string detail field.
 */
using UnityEngine;
using UnityEngine.Networking;


[System.Serializable]
public class ManageModulResponse
{
    public string result;
    public string message;
    public ManageModulDetail module = new ManageModulDetail();
}

[System.Serializable]
public class ManageModulDetail
{
    public string id;
    public string nama_modul;
    public string upload_link_materi;
    public string video_link_materi;
    public string deskripsi_materi;
    public string id_quis;
    public bool ishavequis;
}
