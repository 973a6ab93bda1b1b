/*
 * Holds two ids and a string for a clickable card and, on click, raises all three events with
 * them, skipping any that are unset.
 */
using UnityEngine;
using UnityEngine.Events;

public class CardIDHelper : MonoBehaviour
{
    public int id;
    public int id2;
    public string data1;
    public UnityEvent<int> Onlicked;
    public UnityEvent<int,int> Onlicked2;
    public UnityEvent < string> OnClicked3;


    public void Onclick()
    {
        Onlicked?.Invoke(id);
        Onlicked2?.Invoke(id,id2);
        OnClicked3?.Invoke(data1);
    }
}
