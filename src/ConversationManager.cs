/*
 * Formats one chat line as a bold sender plus message, with typed tags shown as plain text.
 */
using TMPro;
using UnityEngine;

public class ConversationManager : MonoBehaviour
{
    public TextMeshProUGUI _msg;

    public void init(string sender,string msg)
    {
        _msg.text = "<b>"+EscapeRichText(sender)+" :</b>"+EscapeRichText(msg);
    }

    private static string EscapeRichText(string value)
    {
        // A zero-width space after each '<' stops TextMeshPro from reading it as a tag.
        return string.IsNullOrEmpty(value) ? value : value.Replace("<", "<\u200B");
    }
}
