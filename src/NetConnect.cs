/*
 * Owns one TCP client and moves text packets between it and the main thread. Connect starts a
 * coroutine whose BeginConnect finishes in ConnectCallback on another thread, while Connect_normal
 * connects blocking on the caller's thread. Both start a background thread running RxSync.DoRead
 * once connected. OnPack appends packets to _packList under _plLock, and Read and ReadAll remove
 * them on the caller's side. Send goes through Tx only while _isConn is set. Connection failures
 * post NET_STATE_CONNECTED_NOTIFY false and call OnError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using UnityEngine;

public class NetConnect :MonoBehaviour
{
	public TcpClient _sock;
	private string _ip;
	private int _port;
	private RxSync _rxSync;
	private Thread _recvThread;
	private Tx _tx;
    private bool _isConn;

	/// <summary>
	/// A one-shot 5000 ms timer whose Elapsed handler calls Connect again. The constructor makes it
	/// one-shot and leaves it disabled, and a successful connect disables it again.
	/// </summary>
	public System.Timers.Timer _timer=new System.Timers.Timer (RECONNECT_TIMEOUT);

	List<string> _packList=new List<string>();
	/// <summary>
	/// Guards _packList, which OnPack adds to and Read and ReadAll take from, possibly on different
	/// threads.
	/// </summary>
	private object _plLock=new object();

	private int _retryConter = 0;

	private const int RETRY_TIME=0;
	private const uint RECONNECT_TIMEOUT = 5000;

	/// <summary>
	/// RxSync and Tx get a reference back to this instance.
	/// </summary>
	public NetConnect()
	{
		_timer.Elapsed += new ElapsedEventHandler(ErrTimerHandler);
		_timer.AutoReset = false;
		_timer.Enabled = false;

		_retryConter = 0;
		_rxSync = new RxSync(this);
		_tx = new Tx(this);
	}

	/// <summary>
	/// BeginConnect returns at once, so this coroutine finishes in the same step. The catch only
	/// covers exceptions thrown while starting the connect; the connect's outcome arrives in
	/// ConnectCallback.
	/// </summary>
	IEnumerator ConnectByCorutine(string ip, int port)
	{
		if (_isConn)
		{
			Debug.Log("[NetConnect] Already connected!");
			yield break;
		}
		_ip = ip;
		_port = port;


		try
		{
            _sock = new TcpClient ();
            _sock.BeginConnect(ip, Convert.ToInt32(port), ConnectCallback, _sock);

		}   
		catch (Exception excep)
		{
			_sock.Close();	

			_isConn = false;
			Debug.Log("connect error:" + excep.ToString() + "\nTime" + Time.timeSinceLevelLoad);
			EventManager.PostEvent(Evt.NET_STATE_CONNECTED_NOTIFY, false);
			OnError ();

			yield break;
		}

	}

	/// <summary>
	/// Runs on the async-completion thread, not Unity's main thread. When the connect failed,
	/// EndConnect throws the connect error, so the else branch usually reaches the catch below.
	/// </summary>
	void ConnectCallback(IAsyncResult ar)
	{
		TcpClient tcpc = (TcpClient)ar.AsyncState;
		try
		{
			if (tcpc.Connected)
			{
				tcpc.EndConnect(ar);

				_isConn = true;
				// RxSync.StartRead is called before DoRead starts on its own thread.
				_rxSync.StartRead();
				_recvThread = new Thread(_rxSync.DoRead); // read thread
				_recvThread.Start();

				_timer.AutoReset = false;
				_timer.Enabled = false;

				Debug.Log ("connect game sucess");
				// On success two events are posted: the notify carrying true, and
				// NET_STATE_CONNECTED with no payload.
				EventManager.PostEvent (Evt.NET_STATE_CONNECTED_NOTIFY, true);
				EventManager.PostEvent(Evt.NET_STATE_CONNECTED, null);

			}
			else
			{
				tcpc.EndConnect(ar);

				_isConn = false;
				Debug.Log("connect error:\n");
				EventManager.PostEvent(Evt.NET_STATE_CONNECTED_NOTIFY, false);
				OnError();
			}
		}
		catch (Exception excep)
		{
			Debug.Log("connect error:" + excep + "\n");
			EventManager.PostEvent(Evt.NET_STATE_CONNECTED_NOTIFY, false);
			OnError();
		}
	}

	// socket.async connect=====================================================================
	public bool Connect(string ip, int port)
	{
		Debug.Log("ip/port:" + ip + ", " + port + "  Time" + Time.timeSinceLevelLoad);

		if (_isConn)
		{
			Debug.Log("[NetConnect] Already connected!");
			return false;
		}

		_ip = ip;
		_port = port;

		// Returns true once the coroutine is started, not once connected. Callers learn the
		// outcome from the NET_STATE_CONNECTED_NOTIFY event.
		Utils.GetMain ().StartCoroutine (ConnectByCorutine (ip, port));
		return true;
	}

	// socket normal connect==============================================================
	public bool Connect_normal(string ip, int port)
	{
		Debug.Log("ip/port:" + ip + ", " + port + "  Time" + Time.timeSinceLevelLoad);
	
		_ip = ip;
		_port = port;



		try
		{
			_sock = new TcpClient();
			_sock.Connect(_ip, _port);
			Debug.Log("[NetConnect] Soccet connect! Time" + Time.timeSinceLevelLoad);

			_rxSync.StartRead();
			_recvThread = new Thread(_rxSync.DoRead); // read thread
			_recvThread.Start();

			while(!_recvThread.IsAlive);

			_isConn = true;
			_timer.AutoReset = false;
			_timer.Enabled = false;
		}   
		catch (Exception excep)
		{
			Debug.Log("connect error:" + excep.ToString() + "\nTime" + Time.timeSinceLevelLoad);

			_isConn = false;
			EventManager.PostEvent(Evt.NET_STATE_CONNECTED_NOTIFY, false);
			OnError ();

			return false;
		}
		Debug.Log ("connect game sucess");
		EventManager.PostEvent(Evt.NET_STATE_CONNECTED, null);

		return true;
	}

	//重连========================================================================================================
	public bool ReConnect(string ip, int port)
	{
		
		_rxSync.StartRead();

		// Connect refuses while _isConn is true, which is why Network.ReConnect clears the state
		// before calling this.
		return Connect(ip, port);
	}
		
	public bool isConn()
	{
		// Refreshes the cached flag from the socket, so a dropped socket also turns off Send.
		_isConn = _sock.Connected;
		return _sock.Connected;
	}

	public int Send(string pack)
	{
		if (_isConn)
		{
			return _tx.SendPacket(pack);
		}

		// Zero means nothing was sent because there is no connection.
		return 0;
	}

	public void Close()
	{
		// Reading is stopped and listeners are told before the socket is closed. An error from
		// Close is only logged.
		_rxSync.StopRead();

        EventManager.PostEvent(Evt.NET_STATE_DISCONNECTED, null);
		_isConn = false;
        try
		{
            _sock.Close();
		}
        catch (Exception err)
		{
			Debug.LogError("[NetConnect]" + err);
		}

		Debug.Log("[NetConnect] socket closed.");
	}
		
	public void setConnState(Boolean state){
		_isConn = state;
		if (!_isConn) {
			_sock.Close ();
		}
	}
	//接收数据包=========================================================================================================

	public string[] ReadAll()
	{
		lock (_plLock)
		{
			// The copy and Clear happen under one lock, so a packet added by OnPack is either in
			// this batch or left for the next call.
			string[] pps = new string[_packList.Count];
			_packList.CopyTo(pps);
			_packList.Clear();

			return pps;
		}
	}

	public string Read()
	{
		// Packets come out oldest first; string.Empty marks an empty queue, and Distributor's loop
		// stops on it.
		string str = string.Empty;
		lock (_plLock)
		{
			if (_packList.Count <= 0)
			{
				return str;
			}

			str = _packList[0];
			_packList.RemoveAt(0);

			return str;
		}
	}

	public void OnPack(string pack)
	{
		lock (_plLock)
		{
			_packList.Add(pack);
		}
	}

	public void OnError()
	{
		// Raises the reconnect prompt and disconnects PingCtrl before clearing the connected flag.
		ReconnectTips.Instance.bShowReconnect = true;

		ControlMgr.GetControl<PingCtrl>().Disconnect(false);

		_isConn=false;
	}

	/// <summary>
	/// _timer 事件处理
	/// </summary>
	void ErrTimerHandler(System.Object source, ElapsedEventArgs e)
	{
		// Runs on a timer thread and retries with the last address that Connect or Connect_normal
		// stored.
		Connect(_ip, _port);
	}
}
