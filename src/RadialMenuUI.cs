/*
 * Toggles a set of animated menu parts open or closed, from the L key or a SwitchMenu call, by
 * setting the Open bool on all of them together.
 */
using UnityEngine;

public class RadialMenuUI : MonoBehaviour
{
    public Animator[] toSwitch;
    public bool ON;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            SwitchMenu();
        }
    }

    public void SwitchMenu()
    {
        // ON is public, so its starting value decides whether the first toggle opens or closes the
        // menu.
        if (ON)
        {
            foreach (var item in toSwitch)
            {
                item.SetBool("Open", false);
            }
            ON = false;
        }
        else
        {
            foreach (var item in toSwitch)
            {
                item.SetBool("Open", true);
            }
            ON = true;
        }
    }
}
