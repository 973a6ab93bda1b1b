// Stand-in for Crosstales File Browser (Crosstales.FB, with its Crosstales.Common.Util.Singleton) and
// for NativeFilePicker: a dialog opened by the game stays open until the start's `file PATH` or
// `cancel` answers it; the answer reaches the game through the package's own events and callbacks.
using System;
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
    public abstract class Singleton<T> : Crosstales.Common.Util.Singleton<T> where T : Crosstales.Common.Util.Singleton<T> { }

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

    public static bool IsPicking => pending != null;
    public static Permission CheckPermission(bool readPermissionOnly = false) => Permission.Granted;
    public static Permission RequestPermission(bool readPermissionOnly = false) => Permission.Granted;
    public static Permission PickFile(FilePickedCallback callback, string[] allowedFileTypes)
    {
        pending = callback;
        Debug.Log("[NativeFilePicker] pick: " + string.Join(",", allowedFileTypes));
        return Permission.Granted;
    }

    /// <summary>The start's `file PATH` (path) or `cancel` (null) on Android.</summary>
    public static void Answer(string path)
    {
        var cb = pending;
        pending = null;
        cb?.Invoke(string.IsNullOrEmpty(path) ? null : path);
    }
}
