/*
 * Drives a lift door's Animator: open and close requests carry a floor number, and only a door
 * whose floorNumber matches sets its Open bool.
 */
using UnityEngine;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using FishNet;
using FishNet.Connection;
using UnityEngine.Networking;
using FishNet.Object.Prediction;
using FishNet.Transporting;

public class PintuLift : NetworkBehaviour
{
    public int floorNumber;
    public LiftManager liftManager;
    public Animator animator;

    public void onOpenDoor(int floor)
    {
        if (floorNumber == floor)
        {
            animator.SetBool("Open", true);
        }

    }
    public void onCloseDoor(int floor)
    {
        if (floorNumber == floor)
        {
            animator.SetBool("Open", false);
        }

    }
}
