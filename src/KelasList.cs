/*
 * Serializable shapes for a response carrying a Kelas list, each entry pairing an integer id_kelas
 * with a nama_kelas string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class KelasListResponse
{
    public string result;
    public string message;
    public List<Kelas> kelas = new List<Kelas>();
}

[System.Serializable]
public class Kelas
{
    public int id_kelas;
    public string nama_kelas;
}
