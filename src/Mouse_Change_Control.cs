/*
 * Swaps the hardware cursor between a normal image and an on-button image, either when 1 or 2 is
 * pressed or through the public enter and exit methods, which can be wired to UI pointer events.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mouse_Change_Control : MonoBehaviour
{
    public Texture2D cursor_normal;
    /// <summary>
    /// The hotspot is the pixel offset inside the texture that acts as the click point.
    /// </summary>
    public Vector2 normalCursorHotSpot;

    public Texture2D cursor_OnButton;
    public Vector2 onButtonCursorHotSpot;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Cursor.SetCursor(cursor_normal, normalCursorHotSpot, CursorMode.Auto);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Cursor.SetCursor(cursor_OnButton, onButtonCursorHotSpot, CursorMode.Auto);
        }

    }


    public void OnButtonCursorEnter()
    {
        Cursor.SetCursor(cursor_OnButton, onButtonCursorHotSpot, CursorMode.Auto);
    }

    public void OnButtonCursorExit()
    {
        Cursor.SetCursor(cursor_normal, normalCursorHotSpot, CursorMode.Auto);
    }
}
