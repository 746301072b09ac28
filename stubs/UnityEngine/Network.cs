// Stand-in for UnityEngine's legacy networking (Unity engine, not rebuilt): player processes on this machine joined by a loopback TCP socket (one hosts, one joins); messages are handled in the frame loop. The master server is a folder with one small file per registered host.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		All = 2,
		OthersBuffered = 5,
		AllBuffered = 6
	}

	public enum NetworkConnectionError
	{
		NoError = 0,
		ConnectionFailed = 15,
		TooManyConnectedPlayers = 18,
		InvalidPassword = 23
	}

	public enum NetworkDisconnection
	{
		Disconnected = 19,
		LostConnection = 20
	}

	public enum MasterServerEvent
	{
		RegistrationFailedNoServer = 2,
		RegistrationSucceeded = 3,
		HostListReceived = 4
	}

	/// Marks a method that NetworkView.RPC may call.
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public sealed class RPC : System.Attribute
	{
	}

	/// A peer of the game: index 0 is the server, joining peers count up from 1.
	public struct NetworkPlayer
	{
		internal int index;
		public string ipAddress;
		public int port;

		internal NetworkPlayer(int index, int port)
		{
			this.index = index;
			ipAddress = "127.0.0.1";
			this.port = port;
		}
	}

	public struct NetworkViewID
	{
		internal int id;

		public override string ToString()
		{
			return "AllocatedID: " + id;
		}
	}

	public struct NetworkMessageInfo
	{
	}

	/// The values a synchronised script writes or reads, in order.
	public class BitStream
	{
		internal readonly Queue<object> values = new Queue<object>();
		public bool isWriting { get; internal set; }

		public void Serialize(ref bool value)
		{
			Pass(ref value);
		}

		public void Serialize(ref int value)
		{
			Pass(ref value);
		}

		private void Pass<T>(ref T value)
		{
			if (isWriting)
			{
				values.Enqueue(value);
			}
			else
			{
				value = (T)values.Dequeue();
			}
		}
	}

	/// Calls [RPC] methods of the scripts on its GameObject on the peers the RPC mode names; its observed script is synchronised from its owner.
	public sealed class NetworkView : Behaviour
	{
		public Component observed;
		// The id both peers know the view by: scene views count up in level-build order, network-instantiated ones come from their owner.
		[System.NonSerialized] internal int id;
		[System.NonSerialized] internal int owner;
		[System.NonSerialized] internal object[] lastSent;

		public NetworkViewID viewID
		{
			get
			{
				if (id == 0)
				{
					id = --Network.localViews;
				}
				NetworkViewID v;
				v.id = id;
				return v;
			}
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (!Network.isServer && !Network.isClient)
			{
				Debug.LogError("Can't send RPC function since no connection was started");
				return;
			}
			if (mode != RPCMode.Server || Network.isClient)
			{
				bool keep = mode == RPCMode.OthersBuffered || mode == RPCMode.AllBuffered;
				Network.SendAll(keep, Network.Message("rpc", viewID.id, name, keep, args));
			}
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered || mode == RPCMode.Server && Network.isServer)
			{
				Invoke(name, args);
			}
		}

		internal void Invoke(string name, object[] args)
		{
			bool found = false;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
			{
				found |= Network.Call(b, name, args, true);
			}
			if (!found)
			{
				Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
			}
		}
	}

	/// A registered game as the master server lists it.
	public class HostData
	{
		public string gameType;
		public string gameName;
		public string comment;
		public string[] ip;
		public int port;
		public bool passwordProtected;
		public int connectedPlayers;
		public int playerLimit;
	}

	/// The peer state. Each change sends its message (OnServerInitialized, OnPlayerConnected...) to every live script; what
	/// the other peer sends is handled at the start of a frame.
	public sealed class Network
	{
		// One socket to another peer; each frame reads what came on it into the inbox.
		internal sealed class Peer
		{
			internal TcpClient socket;
			internal BinaryWriter writer;
			internal NetworkPlayer player;
		}

		private static bool server, client;
		private static int me;
		internal static int listenPort;
		internal static int maxConnections;
		internal static int sceneViews, localViews;
		private static int allocated;
		private static TcpListener listener;
		private static Peer host;
		private static readonly List<Peer> peers = new List<Peer>();
		private static readonly List<Peer> open = new List<Peer>();
		private static readonly Queue<KeyValuePair<Peer, object[]>> inbox = new Queue<KeyValuePair<Peer, object[]>>();
		private static readonly List<KeyValuePair<int, object[]>> buffered = new List<KeyValuePair<int, object[]>>();
		private static readonly List<KeyValuePair<int, Object>> spawned = new List<KeyValuePair<int, Object>>();
		internal static readonly List<NetworkView> views = new List<NetworkView>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private static Queue<int> givenIDs;
		private static int givenOwner;
		private static List<int> takenIDs;

		public static bool isServer
		{
			get { return server; }
		}

		public static bool isClient
		{
			get { return client; }
		}

		public static string incomingPassword { get; set; } = "";
		public static bool isMessageQueueRunning { get; set; } = true;

		public static NetworkPlayer[] connections
		{
			get { return peers.ConvertAll(p => p.player).ToArray(); }
		}

		// The port comes from the NETWORK_PORT setting when it is set, so that parallel runs don't collide.
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			int.TryParse(System.Environment.GetEnvironmentVariable("NETWORK_PORT"), out int port);
			try
			{
				listener = new TcpListener(IPAddress.Loopback, port > 0 ? port : listenPort);
				listener.Start();
			}
			catch (SocketException e)
			{
				Debug.LogError("Failed to initialize network interface: " + e.Message);
				listener = null;
				return NetworkConnectionError.ConnectionFailed;
			}
			server = true;
			me = 0;
			maxConnections = connections;
			Network.listenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			Send("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData host, string password = "")
		{
			return Connect(host.ip[0], host.port, password);
		}

		// The server answers the password with "welcome" or "refuse" in a later frame, as over a network.
		public static NetworkConnectionError Connect(string ip, int remotePort, string password = "")
		{
			try
			{
				host = Open(new TcpClient(ip, remotePort));
				Write(host, Message("hello", password));
			}
			catch (SocketException)
			{
				host = new Peer();
				inbox.Enqueue(new KeyValuePair<Peer, object[]>(host, Message("refuse", (int)NetworkConnectionError.ConnectionFailed)));
			}
			return NetworkConnectionError.NoError;
		}

		private static Peer Open(TcpClient socket)
		{
			Peer p = new Peer { socket = socket, writer = new BinaryWriter(socket.GetStream()) };
			open.Add(p);
			return p;
		}

		// The whole messages that have come on the socket; a socket closed by the other side comes as the message "closed".
		private static void Read(Peer p)
		{
			try
			{
				BinaryReader r = new BinaryReader(p.socket.GetStream());
				while (p.socket.Available > 0)
				{
					object[] m = new object[r.ReadInt32()];
					for (int i = 0; i < m.Length; i++)
					{
						m[i] = ReadValue(r);
					}
					inbox.Enqueue(new KeyValuePair<Peer, object[]>(p, m));
				}
				if (!p.socket.Client.Poll(0, SelectMode.SelectRead) || p.socket.Available > 0)
				{
					return;
				}
			}
			catch (System.Exception e) when (e is IOException || e is SocketException)
			{
			}
			Close(p);
			inbox.Enqueue(new KeyValuePair<Peer, object[]>(p, Message("closed")));
		}

		private static void Close(Peer p)
		{
			open.Remove(p);
			p.socket?.Close();
		}

		public static void Disconnect()
		{
			if (!server && !client)
			{
				return;
			}
			Send("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			if (server)
			{
				MasterServer.UnregisterHost();
				listener.Stop();
			}
			foreach (Peer p in client ? new List<Peer> { host } : peers)
			{
				Close(p);
			}
			server = client = false;
			host = null;
			peers.Clear();
			buffered.Clear();
			spawned.Clear();
		}

		// Made here, then on the other peers from their prefab of the same name, with the same view ids.
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if (!server && !client)
			{
				Debug.LogError("Failed Network.Instantiate because we are not connected.");
				return null;
			}
			takenIDs = new List<int>();
			Object o = Object.Instantiate(prefab, position, rotation);
			List<object> m = new List<object> { "instantiate", prefab.name, position, rotation, me };
			m.AddRange(takenIDs.Cast<object>());
			takenIDs = null;
			spawned.Add(new KeyValuePair<int, Object>(me, o));
			SendAll(true, m.ToArray());
			return o;
		}

		// A new live view takes its id: the next of a network instantiation, or the next scene id while a level is built.
		internal static void Placed(NetworkView v, bool building)
		{
			views.Add(v);
			if (givenIDs != null)
			{
				v.id = givenIDs.Count > 0 ? givenIDs.Dequeue() : 0;
				v.owner = givenOwner;
			}
			else if (takenIDs != null)
			{
				v.id = (me + 1) * 100000 + ++allocated;
				v.owner = me;
				takenIDs.Add(v.id);
			}
			else if (building)
			{
				v.id = ++sceneViews;
			}
		}

		// Buffered RPCs and instantiations are kept for peers that join later.
		public static void RemoveRPCs(NetworkPlayer player)
		{
			buffered.RemoveAll(b => b.Key == player.index && (string)b.Value[0] == "rpc");
		}

		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			foreach (KeyValuePair<int, Object> s in spawned.FindAll(s => s.Key == player.index))
			{
				Object.Destroy(s.Value);
				spawned.Remove(s);
			}
			buffered.RemoveAll(b => b.Key == player.index);
		}

		// Messages are always sent at once here, so there is no sending to switch.
		public static void SetSendingEnabled(int group, bool enabled)
		{
		}

		internal static object[] Message(string kind, params object[] values)
		{
			List<object> m = new List<object> { kind };
			foreach (object v in values)
			{
				if (v is object[])
				{
					m.AddRange((object[])v);
				}
				else
				{
					m.Add(v);
				}
			}
			return m.ToArray();
		}

		// To every other peer: the server's to its clients, a client's to the server.
		internal static void SendAll(bool keep, object[] message)
		{
			if (server && keep)
			{
				buffered.Add(new KeyValuePair<int, object[]>(me, message));
			}
			foreach (Peer p in client ? new List<Peer> { host } : peers)
			{
				Write(p, message);
			}
		}

		private static void Write(Peer p, object[] message)
		{
			try
			{
				p.writer.Write(message.Length);
				foreach (object v in message)
				{
					WriteValue(p.writer, v);
				}
				p.writer.Flush();
			}
			catch (System.Exception e) when (e is IOException || e is System.ObjectDisposedException)
			{
			}
		}

		// Each value is a kind byte and its fields: the types an RPC may carry.
		private static void WriteValue(BinaryWriter w, object v)
		{
			switch (v)
			{
				case int i: w.Write((byte)0); w.Write(i); break;
				case float f: w.Write((byte)1); w.Write(f); break;
				case bool b: w.Write((byte)2); w.Write(b); break;
				case string s: w.Write((byte)3); w.Write(s); break;
				case Vector3 p: w.Write((byte)4); w.Write(p.x); w.Write(p.y); w.Write(p.z); break;
				case Quaternion q: w.Write((byte)5); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); break;
				case NetworkPlayer n: w.Write((byte)6); w.Write(n.index); break;
				case NetworkViewID id: w.Write((byte)7); w.Write(id.id); break;
				default: throw new System.ArgumentException("Can't send a value of type " + v?.GetType());
			}
		}

		private static object ReadValue(BinaryReader r)
		{
			switch (r.ReadByte())
			{
				case 0: return r.ReadInt32();
				case 1: return r.ReadSingle();
				case 2: return r.ReadBoolean();
				case 3: return r.ReadString();
				case 4: return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
				case 5: return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
				case 6: return new NetworkPlayer(r.ReadInt32(), listenPort);
				default: NetworkViewID id; id.id = r.ReadInt32(); return id;
			}
		}

		// Runs at the start of each frame: the messages that came, unless the queue is held, until one loads a level (the
		// rest wait for the new level); then the observed views this peer owns send what changed.
		internal static void Frame()
		{
			views.RemoveAll(v => v.destroyed);
			while (listener != null && server && listener.Pending())
			{
				Open(listener.AcceptTcpClient());
			}
			open.ToList().ForEach(Read);
			while (isMessageQueueRunning && !Engine.LevelPending && inbox.Count > 0)
			{
				KeyValuePair<Peer, object[]> m = inbox.Dequeue();
				Handle(m.Key, m.Value);
			}
			if (peers.Count == 0 && !client)
			{
				return;
			}
			foreach (NetworkView v in views.ToArray())
			{
				if (v.id > 0 && v.owner == me && v.observed is MonoBehaviour && !v.destroyed)
				{
					BitStream stream = new BitStream { isWriting = true };
					Call((MonoBehaviour)v.observed, "OnSerializeNetworkView", new object[] { stream, new NetworkMessageInfo() }, false);
					object[] values = stream.values.ToArray();
					if (v.lastSent == null || !v.lastSent.SequenceEqual(values))
					{
						v.lastSent = values;
						SendAll(false, Message("sync", v.id, values));
					}
				}
			}
		}

		private static void Handle(Peer from, object[] m)
		{
			switch ((string)m[0])
			{
				case "hello":
					if (!server)
					{
						break;
					}
					if ((string)m[1] != incomingPassword || peers.Count >= maxConnections)
					{
						Write(from, Message("refuse", (int)((string)m[1] != incomingPassword ? NetworkConnectionError.InvalidPassword : NetworkConnectionError.TooManyConnectedPlayers)));
						Close(from);
						break;
					}
					from.player = new NetworkPlayer(peers.Select(p => p.player.index).DefaultIfEmpty(0).Max() + 1, listenPort);
					peers.Add(from);
					Write(from, Message("welcome", from.player.index));
					foreach (KeyValuePair<int, object[]> b in buffered)
					{
						Write(from, b.Value);
					}
					views.ForEach(v => v.lastSent = null);
					MasterServer.SetPlayers(peers.Count + 1);
					Send("OnPlayerConnected", from.player);
					break;
				case "welcome":
					client = true;
					me = (int)m[1];
					host.player = new NetworkPlayer(0, listenPort);
					Send("OnConnectedToServer");
					break;
				case "refuse":
					if (from == host)
					{
						host = null;
						Close(from);
						Send("OnFailedToConnect", (NetworkConnectionError)(int)m[1]);
					}
					break;
				case "closed":
					if (peers.Remove(from))
					{
						MasterServer.SetPlayers(peers.Count + 1);
						Send("OnPlayerDisconnected", from.player);
					}
					else if (from == host && client)
					{
						client = false;
						host = null;
						spawned.Clear();
						Send("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
					}
					else if (from == host)
					{
						host = null;
						Send("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
					}
					break;
				case "rpc":
					if (server && (bool)m[3])
					{
						buffered.Add(new KeyValuePair<int, object[]>(from.player.index, m));
					}
					NetworkView view = Find((int)m[1]);
					if (view == null)
					{
						Debug.LogError("Could't invoke RPC function '" + m[2] + "' because the networkView '" + m[1] + "' doesn't exist");
						break;
					}
					view.Invoke((string)m[2], m.Skip(4).ToArray());
					break;
				case "instantiate":
					if (!prefabs.TryGetValue((string)m[1], out GameObject prefab))
					{
						Debug.LogError("Network.Instantiate: no prefab named " + m[1]);
						break;
					}
					if (server)
					{
						buffered.Add(new KeyValuePair<int, object[]>((int)m[4], m));
					}
					givenIDs = new Queue<int>(m.Skip(5).Cast<int>());
					givenOwner = (int)m[4];
					Object o = Object.Instantiate(prefab, (Vector3)m[2], (Quaternion)m[3]);
					givenIDs = null;
					spawned.Add(new KeyValuePair<int, Object>((int)m[4], o));
					break;
				case "sync":
					NetworkView synced = Find((int)m[1]);
					if (synced != null && synced.observed is MonoBehaviour)
					{
						BitStream stream = new BitStream();
						foreach (object v in m.Skip(2))
						{
							stream.values.Enqueue(v);
						}
						Call((MonoBehaviour)synced.observed, "OnSerializeNetworkView", new object[] { stream, new NetworkMessageInfo() }, false);
					}
					break;
			}
		}

		private static NetworkView Find(int id)
		{
			return views.FirstOrDefault(v => v.id == id && !v.destroyed);
		}

		internal static void Send(string message, params object[] args)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
			{
				Call((MonoBehaviour)o, message, args, false);
			}
		}

		// Calls the script's method of that name (an [RPC] one for RPCs); a message handler may also take no arguments.
		internal static bool Call(MonoBehaviour b, string name, object[] args, bool rpc)
		{
			for (System.Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || (rpc && !m.IsDefined(typeof(RPC), true)) || (n != args.Length && (rpc || n != 0)))
					{
						continue;
					}
					try
					{
						m.Invoke(b, n == 0 ? null : args);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					return true;
				}
			}
			return false;
		}
	}

	/// The list of hosted games: a folder (the MASTER_SERVER_FOLDER setting) holding one file per registered host, its
	/// fields one a line; a host whose process has ended is left out.
	public sealed class MasterServer
	{
		private static string registered;
		private static HostData[] polled = new HostData[0];

		private static string Folder
		{
			get { return Directory.CreateDirectory(System.Environment.GetEnvironmentVariable("MASTER_SERVER_FOLDER") ?? Path.Combine(Path.GetTempPath(), "masterserver")).FullName; }
		}

		public static void RegisterHost(string gameTypeName, string gameName, string comment = "")
		{
			if (!Network.isServer)
			{
				Network.Send("OnMasterServerEvent", MasterServerEvent.RegistrationFailedNoServer);
				return;
			}
			registered = Path.Combine(Folder, Network.listenPort + ".host");
			File.WriteAllLines(registered, new[] { gameTypeName, gameName, comment, Network.listenPort.ToString(), (Network.incomingPassword != "").ToString(),
				(Network.connections.Length + 1).ToString(), (Network.maxConnections + 1).ToString(), System.Environment.ProcessId.ToString() });
			Network.Send("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded);
		}

		public static void UnregisterHost()
		{
			if (registered != null)
			{
				File.Delete(registered);
				registered = null;
			}
		}

		public static void RequestHostList(string gameTypeName)
		{
			List<HostData> hosts = new List<HostData>();
			foreach (string file in Directory.GetFiles(Folder, "*.host"))
			{
				string[] f = File.ReadAllLines(file);
				if (f.Length == 8 && f[0] == gameTypeName && Alive(int.Parse(f[7])))
				{
					hosts.Add(new HostData { gameType = f[0], gameName = f[1], comment = f[2], ip = new[] { "127.0.0.1" }, port = int.Parse(f[3]),
						passwordProtected = bool.Parse(f[4]), connectedPlayers = int.Parse(f[5]), playerLimit = int.Parse(f[6]) });
				}
			}
			polled = hosts.ToArray();
			Network.Send("OnMasterServerEvent", MasterServerEvent.HostListReceived);
		}

		private static bool Alive(int process)
		{
			try
			{
				return !System.Diagnostics.Process.GetProcessById(process).HasExited;
			}
			catch (System.ArgumentException)
			{
				return false;
			}
		}

		public static HostData[] PollHostList()
		{
			return polled;
		}

		internal static void SetPlayers(int count)
		{
			if (registered != null)
			{
				string[] f = File.ReadAllLines(registered);
				f[5] = count.ToString();
				File.WriteAllLines(registered, f);
			}
		}
	}
}
