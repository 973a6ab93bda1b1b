/*
 * Replaces the system cursor with a sprite that follows the mouse in world space, showing the hand
 * sprite from a left-button press until its release.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseCursor : MonoBehaviour
{
    SpriteRenderer rend;
    public Sprite handCursor, normalCursor;
    void Start()
    {
        Cursor.visible = false;
        rend = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Converting to Vector2 drops z, so the sprite is placed at z = 0.
        Vector2 cursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = cursorPos;
        if (Input.GetMouseButtonDown(0))
        {
            rend.sprite = handCursor;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            rend.sprite = normalCursor;
        }
    }
}
