// Stand-in for UnityEngine's legacy networking (Unity engine, not rebuilt): one process and no sockets; this peer can be the server, the host list holds the hosts registered here, and a peer joining that server is a virtual one with no objects of its own.
using System.Collections.Generic;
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
		Disconnected = 19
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
		private readonly Queue<object> values = new Queue<object>();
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

	/// Calls [RPC] methods of the scripts on its GameObject for the RPC modes that include this peer.
	public sealed class NetworkView : Behaviour
	{
		private static int lastID;
		private int id;

		public NetworkViewID viewID
		{
			get
			{
				if (id == 0)
				{
					id = ++lastID;
				}
				NetworkViewID v;
				v.id = id;
				return v;
			}
		}

		// Others never include the sender, and the joined peer is virtual, so only Server, All and AllBuffered run here.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (!Network.isServer)
			{
				Debug.LogError("Can't send RPC function since no connection was started");
				return;
			}
			if (mode == RPCMode.Others || mode == RPCMode.OthersBuffered)
			{
				return;
			}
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

	/// The peer state; each change sends its message (OnServerInitialized, OnPlayerConnected...) to every live script.
	public sealed class Network
	{
		private static bool server;
		internal static int listenPort;
		internal static int maxConnections;
		private static readonly List<NetworkPlayer> players = new List<NetworkPlayer>();
		private static readonly List<KeyValuePair<NetworkPlayer, Object>> spawned = new List<KeyValuePair<NetworkPlayer, Object>>();

		public static bool isServer
		{
			get { return server; }
		}

		// This process never joins another process's server.
		public static bool isClient
		{
			get { return false; }
		}

		public static string incomingPassword { get; set; } = "";
		public static bool isMessageQueueRunning { get; set; } = true;

		public static NetworkPlayer[] connections
		{
			get { return players.ToArray(); }
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			server = true;
			maxConnections = connections;
			Network.listenPort = listenPort;
			players.Clear();
			Send("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData host, string password = "")
		{
			return Connect(host.ip[0], host.port, password);
		}

		// Reaches the server running in this process when the port is its port; the outcome comes as a message, as over a network.
		public static NetworkConnectionError Connect(string ip, int remotePort, string password = "")
		{
			if (!server || remotePort != listenPort)
			{
				Send("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
			}
			else if (password != incomingPassword)
			{
				Send("OnFailedToConnect", NetworkConnectionError.InvalidPassword);
			}
			else if (players.Count >= maxConnections)
			{
				Send("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers);
			}
			else
			{
				NetworkPlayer player = new NetworkPlayer(players.Count + 1, listenPort);
				players.Add(player);
				MasterServer.SetPlayers(players.Count + 1);
				Send("OnPlayerConnected", player);
				Send("OnConnectedToServer");
			}
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			if (!server)
			{
				return;
			}
			Send("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			server = false;
			players.Clear();
			spawned.Clear();
			MasterServer.UnregisterHost();
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if (!server)
			{
				Debug.LogError("Failed Network.Instantiate because we are not connected.");
				return null;
			}
			Object o = Object.Instantiate(prefab, position, rotation);
			spawned.Add(new KeyValuePair<NetworkPlayer, Object>(new NetworkPlayer(0, listenPort), o));
			return o;
		}

		// Buffered RPCs are kept for peers that join later; the joined peer is virtual, so none are kept.
		public static void RemoveRPCs(NetworkPlayer player)
		{
		}

		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			foreach (KeyValuePair<NetworkPlayer, Object> s in spawned.FindAll(s => s.Key.index == player.index))
			{
				Object.Destroy(s.Value);
				spawned.Remove(s);
			}
		}

		// Nothing leaves this process, so there is no sending to switch.
		public static void SetSendingEnabled(int group, bool enabled)
		{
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

	/// The list of hosted games: the host this process registered, if any.
	public sealed class MasterServer
	{
		private static HostData registered;
		private static HostData[] polled = new HostData[0];

		public static void RegisterHost(string gameTypeName, string gameName, string comment = "")
		{
			if (!Network.isServer)
			{
				Network.Send("OnMasterServerEvent", MasterServerEvent.RegistrationFailedNoServer);
				return;
			}
			registered = new HostData();
			registered.gameType = gameTypeName;
			registered.gameName = gameName;
			registered.comment = comment;
			registered.ip = new string[] { "127.0.0.1" };
			registered.port = Network.listenPort;
			registered.passwordProtected = Network.incomingPassword != "";
			registered.connectedPlayers = Network.connections.Length + 1;
			registered.playerLimit = Network.maxConnections + 1;
			Network.Send("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded);
		}

		public static void UnregisterHost()
		{
			registered = null;
		}

		public static void RequestHostList(string gameTypeName)
		{
			polled = registered != null && registered.gameType == gameTypeName ? new HostData[] { registered } : new HostData[0];
			Network.Send("OnMasterServerEvent", MasterServerEvent.HostListReceived);
		}

		public static HostData[] PollHostList()
		{
			return polled;
		}

		internal static void SetPlayers(int count)
		{
			if (registered != null)
			{
				registered.connectedPlayers = count;
			}
		}
	}
}
