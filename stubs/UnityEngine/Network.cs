// Stand-in for Unity's legacy networking (version 4 API, only the members this game calls). Each peer is a
// process with its own loopback address (Network.ownAddress, the example's --ip option); peers talk over TCP.
// A network-instantiated object's position follows its owner's.
// Clients talk only to the host, which forwards what is meant for the others. Sockets are read on their own
// threads; what they bring is handled in the frame loop (Engine.Step).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine {

public enum RPCMode { Server, Others, All }
public enum NetworkDisconnection { LostConnection, Disconnected }

/// <summary>A peer: index 0 is the host, clients get 1, 2, ... from the host.</summary>
public struct NetworkPlayer {
	internal int index;
	internal string ip;
	internal NetworkPlayer(int index, string ip) { this.index = index; this.ip = ip; }
	public string ipAddress { get { return ip; } }
}

public struct NetworkMessageInfo {
	public NetworkPlayer sender;
}

public class NetworkView : Behaviour {
	internal string id;
	internal int owner;
	internal Vector3 sent;
	/// <summary>A scene object's view is known by its object's name; a network-instantiated one by its own id.</summary>
	public string viewID { get { return id ?? name; } }
	public bool isMine { get { return owner == Network.player.index; } }
	public void RPC(string name, RPCMode mode, params object[] args) { Network.Send(this, name, (int)mode, 0, args); }
	public void RPC(string name, NetworkPlayer target, params object[] args) { Network.Send(this, name, ToPlayer, target.index, args); }
	internal const int ToPlayer = 3;
}

public static class Network {
	/// <summary>A setting: this peer's own address, on loopback.</summary>
	public static string ownAddress = "127.0.0.1";
	class Peer { public TcpClient tcp; public BinaryWriter writer; public NetworkPlayer player; }
	static int me, nextIndex, nextView;
	static TcpListener listener;
	static List<Peer> peers = new List<Peer>();
	static ConcurrentQueue<(Peer, object[])> inbox = new ConcurrentQueue<(Peer, object[])>();

	public static bool isServer { get; private set; }
	public static bool isClient { get; private set; }
	public static NetworkPlayer player { get { return new NetworkPlayer(me, ownAddress); } }
	/// <summary>The host: its clients; a client: the host.</summary>
	public static NetworkPlayer[] connections { get { return peers.Select(p => p.player).ToArray(); } }

	/// <summary>Listens on the own address; OnServerInitialized reaches every object before this returns.</summary>
	public static void InitializeServer(int connections, int listenPort, bool useNat) {
		listener = new TcpListener(IPAddress.Parse(ownAddress), listenPort);
		listener.Start();
		isServer = true;
		nextIndex = 1;
		var l = listener;
		new Thread(() => {
			try { while (true) inbox.Enqueue((new Peer { tcp = l.AcceptTcpClient() }, null)); }
			catch (Exception) {}
		}) { IsBackground = true }.Start();
		Broadcast("OnServerInitialized", null);
	}

	/// <summary>Refused, with an error, while this peer is connected or hosting.</summary>
	public static void Connect(string ip, int port) {
		if (isServer || peers.Count > 0) { Debug.LogError("Connect refused: this peer is already " + (isServer ? "hosting" : "connected") + "."); return; }
		if (!ip.StartsWith("127.")) { Debug.LogError("Only loopback addresses are reached here, not " + ip); return; }
		try {
			var tcp = new TcpClient(new IPEndPoint(IPAddress.Parse(ownAddress), 0));
			tcp.Connect(IPAddress.Parse(ip), port);
			Listen(new Peer { tcp = tcp, player = new NetworkPlayer(0, ip) });
		}
		catch (Exception e) { Debug.LogError("Failed to connect to " + ip + ":" + port + ": " + e.Message); }
	}

	public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) {
		string id = me + "-" + ++nextView;
		var g = Spawn((GameObject)prefab, id, me, position, rotation);
		Route(null, new object[] { "inst", (int)RPCMode.Others, 0, player, prefab.name, id, me, position, rotation });
		return g;
	}

	public static void Destroy(Object obj) {
		var g = (obj as GameObject) ?? ((Component)obj).gameObject;
		Route(null, new object[] { "destroy", (int)RPCMode.All, 0, player, g.networkView.viewID });
	}

	/// <summary>Destroys, everywhere, what that peer instantiated.</summary>
	public static void DestroyPlayerObjects(NetworkPlayer p) {
		foreach (NetworkView v in Object.FindObjectsOfType(typeof(NetworkView)))
			if (v.id != null && v.owner == p.index) Destroy(v.gameObject);
	}

	/// <summary>Nothing is buffered, so there is nothing to remove.</summary>
	public static void RemoveRPCs(NetworkPlayer p) {}

	public static void CloseConnection(NetworkPlayer p, bool sendDisconnectionNotification) {
		foreach (var peer in peers.Where(c => c.player.index == p.index).ToList()) { peer.tcp.Close(); peers.Remove(peer); }
	}

	internal static void Send(NetworkView view, string name, int mode, int target, object[] args) {
		Route(null, new object[] { "rpc", mode, target, player, view.viewID, name }.Concat(args).ToArray());
	}

	// A message is [kind, mode, target, sender, ...]. It runs here if it is meant for this peer; a client
	// passes its own messages to the host, and the host passes them on to the clients they are meant for.
	static void Route(Peer from, object[] m) {
		int mode = (int)m[1], target = (int)m[2];
		bool here = mode == NetworkView.ToPlayer ? target == me
			: mode == (int)RPCMode.All || (mode == (int)RPCMode.Others ? from != null : isServer);
		if (isClient && from == null && !(here && mode == NetworkView.ToPlayer)) Write(peers[0], m);
		if (isServer)
			foreach (var p in peers.ToList())
				if (p != from && (mode == NetworkView.ToPlayer ? p.player.index == target : mode != (int)RPCMode.Server)) Write(p, m);
		if (here) Apply(m);
	}

	static void Apply(object[] m) {
		if ((string)m[0] == "inst") {
			var prefab = Engine.objects.FirstOrDefault(g => g.prefab && g.name == (string)m[4]);
			if (prefab) Spawn(prefab, (string)m[5], (int)m[6], (Vector3)m[7], (Quaternion)m[8]);
			return;
		}
		var view = Object.FindObjectsOfType(typeof(NetworkView)).Cast<NetworkView>().FirstOrDefault(v => v.viewID == (string)m[4]);
		if (view == null) { Debug.Log("No network view " + m[4] + " here for " + m[0] + " " + (m.Length > 5 ? m[5] : "")); return; }
		if ((string)m[0] == "destroy") { Object.Destroy(view.gameObject); return; }
		if ((string)m[0] == "pos") { view.transform.position = (Vector3)m[5]; return; }
		var args = m.Skip(6).ToArray();
		var info = new NetworkMessageInfo { sender = (NetworkPlayer)m[3] };
		foreach (var b in view.gameObject.components.OfType<MonoBehaviour>().ToList())
			foreach (var method in MonoBehaviour.Methods(b.GetType(), (string)m[5]).Where(x => x.IsDefined(typeof(RPC), false))) {
				var ps = method.GetParameters();
				bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo);
				if (withInfo) b.Call(method, args.Append(info).ToArray());
				else if (ps.Length == args.Length) b.Call(method, args);
			}
	}

	static GameObject Spawn(GameObject prefab, string id, int owner, Vector3 position, Quaternion rotation) {
		var g = (GameObject)Object.Instantiate(prefab, position, rotation);
		g.networkView.id = id;
		g.networkView.owner = owner;
		g.networkView.sent = position;
		return g;
	}

	static void Broadcast(string message, object value) {
		foreach (var g in Engine.Live()) g.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	// Step 2 of the frame loop; a level asked for is loaded before the next message is handled.
	internal static void Poll() {
		SendMoves();
		while (Engine.levelToLoad == null && inbox.TryDequeue(out var item)) {
			var (p, m) = item;
			if (m == null) {
				p.player = new NetworkPlayer(nextIndex++, ((IPEndPoint)p.tcp.Client.RemoteEndPoint).Address.ToString());
				Listen(p);
				Write(p, new object[] { "welcome", p.player.index });
				Broadcast("OnPlayerConnected", p.player);
			}
			else if ((string)m[0] == "welcome") {
				me = (int)m[1];
				isClient = true;
				Broadcast("OnConnectedToServer", null);
			}
			else if ((string)m[0] == "gone") {
				if (!peers.Remove(p)) continue;
				if (isServer) Broadcast("OnPlayerDisconnected", p.player);
				else { isClient = false; me = 0; Broadcast("OnDisconnectedFromServer", NetworkDisconnection.LostConnection); }
			}
			else if (peers.Contains(p)) Route(p, m);
		}
	}

	// The owner of a network-instantiated object sends its position to the others when it changes, as a view
	// that observes its Transform does.
	static void SendMoves() {
		if (!isServer && !isClient) return;
		foreach (NetworkView v in Object.FindObjectsOfType(typeof(NetworkView)))
			if (v.id != null && v.isMine && v.transform.position != v.sent) {
				v.sent = v.transform.position;
				Route(null, new object[] { "pos", (int)RPCMode.Others, 0, player, v.viewID, v.sent });
			}
	}

	static void Listen(Peer p) {
		peers.Add(p);
		var stream = p.tcp.GetStream();
		p.writer = new BinaryWriter(stream);
		new Thread(() => {
			var reader = new BinaryReader(stream);
			try { while (true) inbox.Enqueue((p, Read(reader))); }
			catch (Exception) { inbox.Enqueue((p, new object[] { "gone" })); }
		}) { IsBackground = true }.Start();
	}

	static void Write(Peer p, object[] m) {
		var w = p.writer;
		try {
			w.Write(m.Length);
			foreach (var o in m) {
				if (o is string s) { w.Write('s'); w.Write(s); }
				else if (o is bool b) { w.Write('b'); w.Write(b); }
				else if (o is int i) { w.Write('i'); w.Write(i); }
				else if (o is float f) { w.Write('f'); w.Write(f); }
				else if (o is Vector3 v) { w.Write('v'); w.Write(v.x); w.Write(v.y); w.Write(v.z); }
				else if (o is Quaternion q) { w.Write('q'); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
				else if (o is NetworkPlayer n) { w.Write('p'); w.Write(n.index); w.Write(n.ip); }
				else throw new ArgumentException("An RPC cannot carry " + o);
			}
			w.Flush();
		}
		catch (IOException) {}
	}

	static object[] Read(BinaryReader r) {
		var m = new object[r.ReadInt32()];
		for (int k = 0; k < m.Length; k++)
			switch (r.ReadChar()) {
				case 's': m[k] = r.ReadString(); break;
				case 'b': m[k] = r.ReadBoolean(); break;
				case 'i': m[k] = r.ReadInt32(); break;
				case 'f': m[k] = r.ReadSingle(); break;
				case 'v': m[k] = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); break;
				case 'q': m[k] = new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); break;
				default: m[k] = new NetworkPlayer(r.ReadInt32(), r.ReadString()); break;
			}
		return m;
	}

	internal static void Reset() {
		listener?.Stop();
		foreach (var p in peers) p.tcp.Close();
		peers.Clear();
		inbox.Clear();
		isServer = isClient = false;
		me = 0;
	}
}
}
