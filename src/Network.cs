/*
 * Wraps one NetConnect: objects are encoded with MiniJSON before sending, and the connect, read,
 * state and close calls are passed through.
 */
using UnityEngine;


public class Network
{
	private NetConnect _conn = new NetConnect();

	public Network()
	{
		
	}

	public int SendPacket(object json)
	{
		string str = MiniJSON.JsonEncode(json);
		return SendPacket(str);
	}

	public int SendPacket(string str)
	{
		return _conn.Send (str);
	}


	public string GetRecvPacket()
	{
		// Returns string.Empty when no packet is queued.
		return _conn.Read();
	}

	public bool ConnectionState()
	{
		return _conn.isConn ();
	}
	public void ConnectOvertime()
	{
		if (!ConnectionState ()) {
			Debug.Log ("login time out");
			_conn.OnError ();
			_conn._sock.Close ();
		}
	}

	public bool ConnectToServer(string _ip, int _port)
	{
		return _conn.Connect(_ip, _port);
	}
	public bool ConnectTest(string _ip, int _port)
	{
		return _conn.Connect(_ip, _port);
	}

	public void CloseConnectTest()
	{
		_conn._sock.Close ();
	}

	public bool ReConnect(string _ip, ushort _port)
	{
		// Clears the connected flag and closes the socket first, so NetConnect.Connect's
		// already-connected check lets the new attempt go ahead.
		_conn.setConnState (false);
		return _conn.ReConnect (_ip, _port);
	}

	// Close connect
	public void DisconnectFromServer()
	{
		_conn.Close();
	}

	public void SetConnectState(bool bConnect)
	{
		_conn.setConnState (bConnect);
	}

}
