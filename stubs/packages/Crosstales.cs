// Stand-in for Crosstales File Browser (Crosstales.FB, with its Crosstales.Common.Util.Singleton) and
// for NativeFilePicker: a dialog opened by the game stays open until the start's `file PATH` or
// `cancel` answers it; the answer reaches the game through the package's own events and callbacks.
// As on a device, the native picker offers only files of the types the game allows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Crosstales.Common.Util
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        static T instance;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }
}

namespace Crosstales.FB
{
    public delegate void OpenFilesComplete(bool selected, string singleFile, string[] files);
    public delegate void SaveFileComplete(bool selected, string file);

    public class FileBrowser : Crosstales.Common.Util.Singleton<FileBrowser>
    {
        public enum Dialog { None, Open, Save }
        public Dialog Pending { get; private set; }
        public event OpenFilesComplete OnOpenFilesComplete;
        public event SaveFileComplete OnSaveFileComplete;

        public string OpenSingleFile(string title, string directory, string defaultName, params string[] extensions)
        {
            Pending = Dialog.Open;
            Debug.Log($"[FileBrowser] open: {title} ({string.Join(",", extensions)})");
            return "";
        }

        public string SaveFile(string defaultName, params string[] extensions)
        {
            Pending = Dialog.Save;
            Debug.Log($"[FileBrowser] save: {defaultName} ({string.Join(",", extensions)})");
            return "";
        }

        /// <summary>The start's `file PATH` (path) or `cancel` (null).</summary>
        public void Answer(string path)
        {
            var d = Pending;
            Pending = Dialog.None;
            bool ok = !string.IsNullOrEmpty(path);
            if (d == Dialog.Open) OnOpenFilesComplete?.Invoke(ok, ok ? path : "", ok ? new[] { path } : new string[0]);
            else if (d == Dialog.Save) OnSaveFileComplete?.Invoke(ok, ok ? path : "");
        }
    }
}

public static class NativeFilePicker
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }
    public delegate void FilePickedCallback(string path);
    static FilePickedCallback pending;
    static string[] allowed;
    static readonly Dictionary<string, string> types = new Dictionary<string, string>
    {
        [".pdf"] = "application/pdf", [".csv"] = "text/csv", [".png"] = "image/png", [".jpg"] = "image/jpeg", [".jpeg"] = "image/jpeg",
    };

    public static bool IsPicking => pending != null;
    public static Permission CheckPermission(bool readPermissionOnly = false) => Permission.Granted;
    public static Permission RequestPermission(bool readPermissionOnly = false) => Permission.Granted;
    public static Permission PickFile(FilePickedCallback callback, string[] allowedFileTypes)
    {
        pending = callback;
        allowed = allowedFileTypes;
        Debug.Log("[NativeFilePicker] pick: " + string.Join(",", allowedFileTypes));
        return Permission.Granted;
    }

    /// <summary>The start's `file PATH` (path) or `cancel` (null) on Android; a file of a type not allowed is not offered.</summary>
    public static void Answer(string path)
    {
        string type = types.TryGetValue(Path.GetExtension(path ?? "").ToLowerInvariant(), out var t) ? t : "application/octet-stream";
        if (!string.IsNullOrEmpty(path) && !allowed.Any(a => a == type || a.EndsWith("/*") && type.StartsWith(a.Substring(0, a.Length - 1))))
        {
            Debug.Log("[NativeFilePicker] not offered: " + path);
            return;
        }
        var cb = pending;
        pending = null;
        cb?.Invoke(string.IsNullOrEmpty(path) ? null : path);
    }
}
