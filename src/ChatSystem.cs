/*
 * Networked chat: a local send goes to the server through RpcSend, which passes it to every
 * observing client through GetMessage. Each client spawns a message prefab under the scroll root
 * and keeps at most _maxNumerMessage of them in a first-in, first-out queue. An unread counter
 * grows while the chat panel is closed and resets while it is open. Update shows the counter,
 * toggles the panel on Tab and sends on Return.
 */
using FishNet.Object;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChatSystem : NetworkBehaviour
{   

    /// <summary>
    /// Holds spawned message objects oldest first, so the oldest can be destroyed once the cap is
    /// passed.
    /// </summary>
    private Queue<GameObject> _chatQuee=new Queue<GameObject>();
    [SerializeField] private int _maxNumerMessage=15;
    [SerializeField] private TMP_InputField _textChat;
    [SerializeField] GameObject _chatPrefab;
    [SerializeField] Transform _chatRootSpawn;
    [SerializeField] ScrollRect _scrollRect;
    GameObject _lastChat;
    public bool isUserTyping;
    public int chat_notread;
    public TextMeshProUGUI text_unread;
    public Animator chatAnimator;

    public void sendMsg()
    {
        if (_textChat.text != "")
        {
            if (AuthManager.instance.isGuest)
            {
                // Guests send the name stored in PlayerPrefs; signed-in users send their full
                // name.
                RpcSend(PlayerPrefs.GetString("player_name"), _textChat.text);
            }
            else
            {
                RpcSend(AuthManager.instance.fullname, _textChat.text);
            }

            _textChat.text = "";
        }
    }

    /// <summary>
    /// RequireOwnership false lets any client call this, not only the owner of this object.
    /// </summary>
    [ServerRpc(RequireOwnership =false)]
    void RpcSend(string name, string message)
    {
        GetMessage(name, message);
    }

    [ObserversRpc()]
    [Client]
    void GetMessage(string name, string message)
    {

       if (!isUserTyping)
        {
            chat_notread++;
        }else
        {
            chat_notread = 0;
        }
        _lastChat = Instantiate(_chatPrefab);
        _lastChat.transform.SetParent(_chatRootSpawn, false);
        _lastChat.GetComponent<ConversationManager>().init(name, message);
        _chatQuee.Enqueue(_lastChat);
        // With the default cap of 15, the sixteenth message destroys and removes the first,
        // leaving 15.
        if (_chatQuee.Count>_maxNumerMessage)
        {
            Destroy(_chatQuee.Peek());
            _chatQuee.Dequeue();
        }

    }


    public void SwitchChat()
    {
        if (isUserTyping)
        {
            // InputOption 1, the default when unset, means keyboard focus and player controls are
            // switched along with the panel.
            if (PlayerPrefs.GetInt("InputOption", 1) == 1)
            {
                EventSystem.current.SetSelectedGameObject(null);
                GameManager._instace.EnableControll();
            }
            isUserTyping = false;
            chatAnimator.SetBool("Open", false);
        }
        else
        {
            if (PlayerPrefs.GetInt("InputOption", 1) == 1)
            {
                GameManager._instace.DisableControll(false, true);
                _textChat.Select();
                _textChat.ActivateInputField();
            }
            isUserTyping = true;

            chatAnimator.SetBool("Open", true);
        }
    }

    // Update is called once per frame
    [Client]
    void Update()
    {

        if (!isUserTyping)
        {
            text_unread.text = chat_notread.ToString(); 
        }else
        {
            chat_notread = 0;
        }

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Tab is ignored while the game has player control disabled.
            if (!GameManager._instace._playerDisableControl)
            {
                SwitchChat();
            }

        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            sendMsg();
            _textChat.text = "";
            _textChat.Select();
            _textChat.ActivateInputField();
        }
    }
}
