/*
 * Serializable server answers carrying a list of Materi entries, one also with nama_kelas and
 * jumlah_murid; each list starts empty rather than null.
 */
using System.Collections.Generic;

[System.Serializable]
public class KelasDetailResponse
{
    public string result;
    public string message;
    public string nama_kelas;
    public int jumlah_murid;
    public List<Materi> materials = new List<Materi>();
}

[System.Serializable]
public class ListMateriKelasResponse
{
    public string result;
    public string message;
    public List<Materi> materials = new List<Materi>();
}
