// SKELETON (to be written by the quiz-management work)
using TMPro;
using UnityEngine;
public class ManageQuisManager : MonoBehaviour
{
    public DetailQuisResponse currentdetailQuisResponse = new DetailQuisResponse();
    public string currentQuisID;
    public TMP_InputField tjawaban1, tjawaban2, tjawaban3, tjawaban4, tjawaban5;
    public void RefreshManageQuis() { }
    public void RefreshManageQuisAndShowUpdateOnEdit(int idSoal, int index) { }
}
