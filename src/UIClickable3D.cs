/*
 * Implements IInteractable for scene objects by exposing a tooltip string set in the inspector and
 * firing a serialized UnityEvent when Interact is called.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
public class UIClickable3D : MonoBehaviour, IInteractable
{
    [SerializeField] private string InteractToolip;
    [SerializeField] private OnInteract _OnInteract;
    public string _interactToolip
    {
        get{return InteractToolip;}
        set{InteractToolip = value;}
    }

    public void Interact()
    {
        _OnInteract.Invoke();
    }

    /// <summary>
    /// A concrete serializable UnityEvent subclass lets the response be wired in the inspector.
    /// </summary>
    [Serializable]
    public class OnInteract : UnityEvent
    { }
}
