/*
 * Serializable data shapes for Materi entries and for a response listing Modul entries; both mix
 * string fields with bool flags and integer minimums.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class Materi
{
    public string id_materi;
    public string nama_materi;
    public string deskripsi_materi;
    public string upload_link_materi;
    public bool published;
    public int minimum_modul;
    public string guru_name;
    public string jadwal;
}

[System.Serializable]
public class ListModulKelasResponse
{
    public string result;
    public string message;
    /// <summary>
    /// The response carries its own minimum_modules count alongside the list, separate from each
    /// Materi's minimum_modul field.
    /// </summary>
    public int minimum_modules;
    public List<Modul> modules = new List<Modul>();
}

[System.Serializable]
public class Modul
{
    public string id_modul;
    public string nama_modul;
    public string upload_link_materi;
    public string video_link_materi;
    public string deskripsi_materi;
    public bool is_complete;
    public string last_attempt_date;
    public string id_quis;
}
