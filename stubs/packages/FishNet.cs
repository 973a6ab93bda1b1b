// Stand-in for FishNet, in one process: ClientManager.StartConnection raises Starting, then Started
// when the client transport's address and port accept a TCP connection (the server stand-in listens
// on its game ports) or Stopped when they don't. On Started the scene's network objects come alive
// (OnStartClient) and the NetworkManager's player prefab is spawned as the owner (IsClient and
// IsOwner true, IsServer false), the connection's FirstObject. ServerRpc and ObserversRpc are plain
// calls (a ServerRpc's caller connection is the LocalConnection the client passes), SyncVars plain fields;
// the scene objects' SyncVars are kept per server address, so a client that joins later sees them.
// A connection the server drops raises Stopped. TimeManager.OnTick ticks each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Managing.Client;
using FishNet.Managing.Server;
using FishNet.Managing.Timing;
using FishNet.Object;
using FishNet.Transporting;
using UnityEngine;

namespace FishNet
{
    public static class InstanceFinder
    {
        public static NetworkManager NetworkManager => UnityEngine.Object.FindObjectOfType<NetworkManager>();
        public static TimeManager TimeManager => NetworkManager?.TimeManager;
        public static ClientManager ClientManager => NetworkManager?.ClientManager;
        public static ServerManager ServerManager => NetworkManager?.ServerManager;
        /// <summary>
        /// Always false here, as are the IsServer properties below; in FishNet it is true while the
        /// local server is started.
        /// </summary>
        public static bool IsServer => false;
        public static bool IsClient => ClientManager != null && ClientManager.Started;
    }
}

namespace FishNet.Connection
{
    public class NetworkConnection
    {
        public int ClientId { get; }
        public FishNet.Object.NetworkObject FirstObject { get; internal set; }
        public NetworkConnection(int id) { ClientId = id; }
    }
}

namespace FishNet.Transporting
{
    public enum LocalConnectionState { Stopped, Starting, Started, Stopping }

    public struct ClientConnectionStateArgs
    {
        public LocalConnectionState ConnectionState;
        public ClientConnectionStateArgs(LocalConnectionState state) { ConnectionState = state; }
    }

    public abstract class Transport : MonoBehaviour
    {
        [SerializeField] protected string _clientAddress = "localhost";
        [SerializeField] protected ushort _port = 7770;
        public virtual void SetClientAddress(string address) => _clientAddress = address;
        public virtual string GetClientAddress() => _clientAddress;
        public virtual void SetPort(ushort port) => _port = port;
        public virtual ushort GetPort() => _port;
    }
}

namespace FishNet.Transporting.Tugboat { public class Tugboat : Transport { } }
namespace FishNet.Transporting.Bayou { public class Bayou : Transport { } }

namespace FishNet.Transporting.Multipass
{
    public class Multipass : Transport
    {
        public Transport ClientTransport { get; private set; }
        public void SetClientTransport<T>() where T : Transport => ClientTransport = GetComponent<T>();
        public override void SetClientAddress(string address) => ClientTransport?.SetClientAddress(address);
        public override string GetClientAddress() => ClientTransport?.GetClientAddress();
        public override void SetPort(ushort port) => ClientTransport?.SetPort(port);
        public override ushort GetPort() => ClientTransport?.GetPort() ?? 0;
    }
}

namespace FishNet.Managing
{
    public class NetworkManager : MonoBehaviour
    {
        /// <summary>The prefab spawned for this client once connected (FishNet's PlayerSpawner setting).</summary>
        public NetworkObject PlayerPrefab;
        public ClientManager ClientManager => GetComponent<ClientManager>();
        public ServerManager ServerManager => GetComponent<ServerManager>();
        public TimeManager TimeManager => GetComponent<TimeManager>();
        public bool IsServer => false;
        public bool IsClient => ClientManager.Started;

        internal Transport ClientTransport =>
            GetComponent<FishNet.Transporting.Multipass.Multipass>() is var mp && mp != null && mp.ClientTransport != null
                ? mp.ClientTransport : GetComponent<FishNet.Transporting.Tugboat.Tugboat>();
    }
}

namespace FishNet.Managing.Server
{
    public class ServerManager : MonoBehaviour
    {
        public readonly Dictionary<int, NetworkConnection> Clients = new Dictionary<int, NetworkConnection>();
    }
}

namespace FishNet.Managing.Timing
{
    public class TimeManager : MonoBehaviour
    {
        public event Action OnTick;
        /// <summary>
        /// Each frame's delta time here, and OnTick fires once per frame from Update; FishNet's
        /// ticks run at its fixed tick rate, so TickDelta is constant there.
        /// </summary>
        public double TickDelta => Time.deltaTime;
        /// <summary>The time the last connection took to open, in milliseconds.</summary>
        public long RoundTripTime { get; internal set; }
        void Update()
        {
            GetComponent<ClientManager>().Poll();
            OnTick?.Invoke();
        }
    }
}

namespace FishNet.Managing.Client
{
    public class ClientManager : MonoBehaviour
    {
        static readonly Dictionary<string, Dictionary<string, object>> serverState = new Dictionary<string, Dictionary<string, object>>();
        public event Action<ClientConnectionStateArgs> OnClientConnectionState;
        public bool Started { get; private set; }
        TcpClient socket;
        string serverKey;
        internal NetworkConnection Connection;
        NetworkManager Manager => GetComponent<NetworkManager>();

        public bool StartConnection()
        {
            Engine.Post(() =>
            {
                Raise(LocalConnectionState.Starting);
                Engine.Post(Connect);
            });
            return true;
        }

        void Raise(LocalConnectionState s) => OnClientConnectionState?.Invoke(new ClientConnectionStateArgs(s));

        void Connect()
        {
            if (this == null) return;
            var t = Manager.ClientTransport;
            string address = t.GetClientAddress();
            ushort port = t.GetPort();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                var c = new TcpClient();
                if (!c.ConnectAsync(address == "localhost" ? "127.0.0.1" : address, port).Wait(2000) || !c.Connected) throw new SocketException();
                socket = c;
            }
            catch (Exception)
            {
                Debug.Log($"Client connection to {address}:{port} failed.");
                Raise(LocalConnectionState.Stopped);
                return;
            }
            // Set once from the time the connect took, at least 1 ms; FishNet updates its
            // round-trip time from pings for as long as the connection lasts.
            Manager.TimeManager.RoundTripTime = Math.Max(1, watch.ElapsedMilliseconds);
            Started = true;
            serverKey = address + ":" + port;
            // The connection id is always 0 here; a FishNet server gives each client its own id.
            Manager.ServerManager.Clients[0] = Connection = new NetworkConnection(0);
            Debug.Log($"Client connected to {serverKey}.");
            Raise(LocalConnectionState.Started);

            var sceneObjects = Engine.Objects.SelectMany(g => g.GetComponents<NetworkObject>()).Where(n => !n.IsSpawned && n != Manager.PlayerPrefab).ToList();
            foreach (var n in sceneObjects)
            {
                n.IsClient = true; n.IsSpawned = true; n.IsSceneObject = true;
                LoadState(n);
                n.gameObject.SetActive(true);
            }
            foreach (var n in sceneObjects) n.StartClient();
            if (Manager.PlayerPrefab != null)
            {
                var player = Instantiate(Manager.PlayerPrefab);
                player.IsClient = true; player.IsOwner = true; player.IsSpawned = true;
                Connection.FirstObject = player;
                player.gameObject.SetActive(true);
                player.StartClient();
            }
        }

        static string Key(NetworkBehaviour b, FieldInfo f) => b.gameObject.name + "/" + b.GetType().Name + "." + f.Name;
        static IEnumerable<(NetworkBehaviour b, FieldInfo f)> SyncVars(NetworkObject n) =>
            n.GetComponentsInChildren<NetworkBehaviour>(true).SelectMany(b => b.GetType()
                .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsDefined(typeof(FishNet.Object.Synchronizing.SyncVarAttribute))).Select(f => (b, f)));

        void LoadState(NetworkObject n)
        {
            if (!serverState.TryGetValue(serverKey, out var state)) return;
            foreach (var (b, f) in SyncVars(n))
                if (state.TryGetValue(Key(b, f), out var v)) f.SetValue(b, v);
        }

        void SaveState()
        {
            if (!serverState.TryGetValue(serverKey, out var state)) serverState[serverKey] = state = new Dictionary<string, object>();
            foreach (var n in Engine.Objects.SelectMany(g => g.GetComponents<NetworkObject>()).Where(n => n.IsSceneObject))
                foreach (var (b, f) in SyncVars(n)) state[Key(b, f)] = f.GetValue(b);
        }

        internal void Poll()
        {
            if (!Started) return;
            SaveState();
            bool closed;
            try { closed = socket.Client.Poll(0, SelectMode.SelectRead) && socket.Client.Available == 0; }
            catch (Exception) { closed = true; }
            if (closed)
            {
                Debug.Log("Client lost its connection to the server.");
                Disconnect();
            }
        }

        void Disconnect()
        {
            Started = false;
            socket?.Close();
            socket = null;
            Manager.ServerManager.Clients.Clear();
            Connection = null;
            foreach (var n in Engine.Objects.SelectMany(g => g.GetComponents<NetworkObject>()).Where(n => n.IsSpawned).ToList())
            {
                if (n.IsSceneObject) { n.IsSpawned = false; n.IsClient = false; n.gameObject.SetActive(false); }
                else Destroy(n.gameObject);
            }
            Raise(LocalConnectionState.Stopped);
        }

        void OnDestroy()
        {
            if (Started) { SaveState(); socket?.Close(); }
        }
    }
}

namespace FishNet.Object
{
    public class NetworkObject : MonoBehaviour
    {
        public bool IsOwner { get; internal set; }
        public bool IsClient { get; internal set; }
        public bool IsServer => false;
        public bool IsSpawned { get; internal set; }
        internal bool IsSceneObject;

        internal void StartClient()
        {
            foreach (var b in GetComponentsInChildren<NetworkBehaviour>(true)) b.OnStartClient();
        }
    }

    public abstract class NetworkBehaviour : MonoBehaviour
    {
        public NetworkObject NetworkObject => GetComponentInParent<NetworkObject>();
        public bool IsOwner => NetworkObject != null && NetworkObject.IsOwner;
        public bool IsClient => NetworkObject != null && NetworkObject.IsClient;
        public bool IsServer => false;
        public NetworkManager NetworkManager => InstanceFinder.NetworkManager;
        public TimeManager TimeManager => InstanceFinder.TimeManager;
        public ServerManager ServerManager => InstanceFinder.ServerManager;
        public ClientManager ClientManager => InstanceFinder.ClientManager;
        public NetworkConnection LocalConnection => ClientManager?.Connection;

        public virtual void Awake() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartServer() { }
    }

    /// <summary>
    /// These attributes only mark methods here, so a marked method runs as a plain local call;
    /// FishNet generates code from them that sends the call over the network.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)] public class ServerRpcAttribute : Attribute { public bool RequireOwnership = true; public bool RunLocally; }
    [AttributeUsage(AttributeTargets.Method)] public class ObserversRpcAttribute : Attribute { public bool RunLocally; }
    [AttributeUsage(AttributeTargets.Method)] public class TargetRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }
}

namespace FishNet.Object.Synchronizing
{
    /// <summary>
    /// Only a marker that ClientManager reads by reflection; FishNet replicates fields marked with
    /// it from the server to the clients.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { }
}

namespace FishNet.Object.Prediction
{
    [AttributeUsage(AttributeTargets.Method)] public class ReplicateAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ReconcileAttribute : Attribute { }
}

namespace FishNet.Component.Animating
{
    public class NetworkAnimator : MonoBehaviour
    {
        public readonly List<string> triggers = new List<string>();
        /// <summary>
        /// Records the trigger and sets it on the local Animator only; FishNet's NetworkAnimator
        /// also sends it to the other clients.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); GetComponent<Animator>()?.SetTrigger(name); }
    }
}

namespace FishNet.Component.Transforming { public class NetworkTransform : MonoBehaviour { } }
namespace FishNet.Onboarding { internal static class NamespaceOnly { } }
namespace FishNet.Demo.Statistic { internal static class NamespaceOnly { } }
namespace FishNet.Demo.Prediction { internal static class NamespaceOnly { } }
namespace FishNet.Demo.AdditiveScenes { internal static class NamespaceOnly { } }
