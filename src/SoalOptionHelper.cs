using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The option toggles of one quiz question card. Each option A–E has a text toggle and an image
/// toggle; QuisManager.FillQuis points opsiSelected at the one the option uses and reads it back.
/// </summary>
public class SoalOptionHelper : MonoBehaviour
{
    public Toggle opsiSelectedA, opsiSelectedB, opsiSelectedC, opsiSelectedD, opsiSelectedE;
    public Toggle opsiGambarA, opsiGambarB, opsiGambarC, opsiGambarD, opsiGambarE;
    public Toggle opsiTextA, opsiTextB, opsiTextC, opsiTextD, opsiTextE;
}
