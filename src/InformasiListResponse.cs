/*
 * Serializable holder pairing a result string with a list of Informasi entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class InformasiListResponse
{
    public string result;
    /// <summary>
    /// Starts empty, so a newly constructed instance never has a null list.
    /// </summary>
    public List<Informasi> data = new List<Informasi>();

    public InformasiListResponse() { }
}
