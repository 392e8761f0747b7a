/*
 * Receives length-prefixed packets from a TCP socket and passes each payload, decoded as UTF-8
 * text, to a connection's OnPack. Every packet starts with a 12-byte header whose length field
 * counts header plus payload. The readers fill the header, check it, then read the length minus 12
 * payload bytes and loop back to a new header. Rx does this with chained asynchronous receives,
 * and RxSync with blocking receives on its own thread, stopped through a shared static flag.
 * NetConnectTransfer and NetworkTransfer run a second connection whose receive thread runs the
 * RxSyncTransfer reader, and whose OnPack queues packs under a lock for the main thread to drain.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tells a reader whether the bytes it is collecting belong to the 12-byte header or to the payload
/// that follows it.
/// </summary>
public enum RxState
{
    READ_HEAD   = 0,
    READ_PAYLOAD  = 1,
}

/// <summary>
/// Holds one asynchronous read in progress. offset starts at 0 and counts the bytes received so far
/// into buffer, and the read is complete when offset reaches bufferSize.
/// </summary>
public class StateObject
{ 
	public Socket workSocket;
	public int bufferSize;
	public byte[] buffer;
    public int offset;
    public RxState rxState = RxState.READ_HEAD;

	public StateObject(RxState state, int dataSize, Socket sock)
	{
		bufferSize = dataSize;
		buffer = new byte[dataSize];
        rxState = state;
        workSocket = sock;
	}
}

//设计为在主线程循环接收
public class Rx
{
    /// <summary>
    /// The connection whose socket is read and whose OnPack and OnError receive the results.
    /// </summary>
    private NetConnect _conn;

    public Rx(NetConnect conn)
    {
        _conn = conn;
    }

    public void StartRead()
    {
        // Every packet read begins with a 12-byte header.
        StartRead(RxState.READ_HEAD, 12);
    }

    public void StartRead(RxState state, int dataSize)
    {
        try
        {
            // A new StateObject is made for each header or payload, so offset always restarts at 0
            // and buffers are never shared between reads.
            StateObject stObj = new StateObject(state, dataSize, _conn._sock.Client);
            _conn._sock.Client.BeginReceive(stObj.buffer, stObj.offset, stObj.bufferSize, 0, new AsyncCallback(ReceiveCallback), stObj);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("[Rx StartRead]"+e.ToString());
            //重置网络好点，关闭当前会话
            _conn.OnError();
        }
    }

    private void ReceiveCallback(IAsyncResult ar)
    {
        try
        {
            StateObject stObj = (StateObject)ar.AsyncState;
            Socket sock = stObj.workSocket;
            int iRead = sock.EndReceive(ar);
            if (iRead > 0)
            {
                // Partial receives are added up. For example, 5 of 12 header bytes leave offset at
                // 5, and the else branch below posts a receive for the remaining 7 at offset 5.
                stObj.offset += iRead;
                switch (stObj.rxState)
                {
                    case RxState.READ_HEAD:
                        if (stObj.offset == stObj.bufferSize)
                        {
                            AppHeader header = new AppHeader(stObj.buffer);
                            //valid header check, reset connection if fail
                            if (!header.IsValid())
                            {
                                UnityEngine.Debug.Log("[Rx] header: " + header.ToLog());
                                UnityEngine.Debug.LogError("[Rx] app header invalid");
                                //if non data package case, let's continue read
                                if(header._pkgLen == 0)
                                {
                                    // With a zero length the header is skipped and a new header
                                    // read is posted.
                                    StartRead();
                                    return;
                                }
                                Utils.GetNetwork().DisconnectFromServer();
                                return;
                            }

                            // The header's length includes itself. A _pkgLen of 112 therefore
                            // posts a read for a 100-byte payload.
                            StartRead(RxState.READ_PAYLOAD, (header._pkgLen - 12));
                        }
                        else
                        {
                            sock.BeginReceive(stObj.buffer, stObj.offset, stObj.bufferSize - stObj.offset, 
                                0, new AsyncCallback(ReceiveCallback), stObj);
                        }
                        break;

                    case RxState.READ_PAYLOAD:
                        if (stObj.offset == stObj.bufferSize)
                        {
                            UTF8Encoding encode = new UTF8Encoding();
                            // The buffer was sized to the payload exactly, so decoding the whole
                            // array yields just this packet's text.
                            string sPack = encode.GetString(stObj.buffer);

                            // OnPack runs on the thread that runs this receive callback, not
                            // necessarily the main thread.
                            _conn.OnPack(sPack);

                            //loop
                            StartRead();
                        }
                        else
                        {
                            sock.BeginReceive(stObj.buffer, stObj.offset, stObj.bufferSize - stObj.offset,
                                0, new AsyncCallback(ReceiveCallback), stObj);
                        }
                        break;
                }
            }
            else
            {
                // Zero bytes with nothing waiting in the socket is read as the peer having closed.
                // The main thread is told through an event rather than by a direct call.
                if (sock.Available == 0)
                {
                    //通知主线程连接断开
                    EventManager.PostEvent(Evt.NET_CMD_REMOTE_SERVER_DISCONNECTED, null);
                    UnityEngine.Debug.LogError("[Rx] remote server disconnected.");
                    return;
                }

            }
        }
        catch (Exception e)
        {
            if (e is System.ObjectDisposedException)
            {
                //normal case, just ignore.
                return;
            }
            if (e is SocketException)
            {
                //通知主线程连接断开
                EventManager.PostEvent(Evt.NET_CMD_REMOTE_SERVER_DISCONNECTED, null);
                UnityEngine.Debug.LogError("[Rx]" + e.ToString());
                return;
            }
            UnityEngine.Debug.LogError("[Rx]" + e.ToString());
            //重置网络好点，关闭当前会话
            _conn.OnError();
        }
    }
}

//设计为在独立线程循环接收
public class RxSync
{
    /// <summary>
    /// Static, so one flag stops every RxSync instance. volatile lets the read thread see a change
    /// made from another thread.
    /// </summary>
    public static volatile bool _stopRead = false;

    private NetConnect _conn;

    private Socket client = null;
    private RxState state = RxState.READ_HEAD;
    private int size;

    /// <summary>
    /// The header buffer is fixed at 12 bytes. The payload buffer starts at 1024 and only grows.
    /// </summary>
    private int sizeH = 12;
    private int sizeP = 1024;
    private  byte[] bufferH;
    private  byte[] bufferP;

    private byte[] buffer;
    private int offset = 0; 

    //尽量减小new的次数
    public RxSync(NetConnect conn)
    {
        _conn = conn;

        bufferH = new byte[sizeH];
        bufferP = new byte[sizeP];
    }

    /// <summary>
    /// Switches back to the reusable header buffer and resets the count, so the next Receive starts
    /// a fresh 12-byte header.
    /// </summary>
    private void ReadHead()
    {
        state = RxState.READ_HEAD;
        size = 12;
        buffer = bufferH;
        offset = 0;
    }

    /// <summary>
    /// A payload longer than the current buffer replaces it. For example, a 3000-byte payload with
    /// sizeP 1024 allocates 3000 bytes, and later, smaller payloads reuse that larger buffer.
    /// </summary>
    private void ReadPayload(int len)
    {
        state = RxState.READ_PAYLOAD;
        size = len;

        if(size > sizeP)
        {
            //re allocate
            sizeP = size;
            bufferP = new byte[sizeP];
            UnityEngine.Debug.Log("[RxSync] buffer len for payload increased:" + sizeP);
        }
        buffer = bufferP;
        offset = 0;
    }

    public void DoRead()
    {
        int readLen = 0;
        // The socket is captured once, when the loop starts; this method does not pick up a socket
        // that replaces it later.
        client = _conn._sock.Client;
        ReadHead();
        while (!_stopRead)
        {
            try
            {
                // size counts the bytes still missing, so Receive never asks for more than the
                // current header or payload needs and cannot read into the next packet.
                readLen = client.Receive(buffer, offset, size, 0);
                if (readLen > 0)
                {
                    //keep read
                    offset += readLen;
                    size -= readLen;

                    //not complete read, keep reading...
                    if(size > 0)
                    {
                        continue;
                    }

                    //read package complete, handle it...
                    switch (state)
                    {
                        case RxState.READ_HEAD:
                            AppHeader header = new AppHeader(buffer);
                            //valid header check, reset connection if fail
                            if (!header.IsValid())
                            {
                                UnityEngine.Debug.Log("[RxSync] header: " + header.ToLog());
                                UnityEngine.Debug.LogError("[RxSync] app header invalid");
                                //if non data package case, let's continue read
                                if(header._pkgLen == 0)
                                {
                                    // The header is skipped and reading continues with the next
                                    // header.
                                    ReadHead();
                                    break;
                                }
                                Utils.GetNetwork().DisconnectFromServer();
                                return;
                            }

                            // The same rule as Rx: a header length of 112 leads to a 100-byte
                            // payload read.
                            ReadPayload(header._pkgLen - 12);

                            break;

                        case RxState.READ_PAYLOAD:
                            UTF8Encoding encode = new UTF8Encoding();
                            // Only offset bytes are decoded, because bufferP may be longer than
                            // this payload after an earlier, larger one.
                            string sPack = encode.GetString(buffer, 0, offset);

                            // The JSON is decoded only to pick packets for the log. OnPack below
                            // receives the raw string whether or not decoding works.
                            Hashtable retHashtable = MiniJSON.JsonDecode(sPack) as Hashtable;
                            if (retHashtable != null && retHashtable.ContainsKey("op"))
                            {
                                // A non-numeric "op" makes int.Parse throw. That lands in the
                                // catch below, which logs it and calls OnError.
                                int iCmd = int.Parse(retHashtable["op"].ToString());

                                // Only packets whose op is 621 reach this log line.
                                if (iCmd == 621 && 
                                    iCmd != 308 && 
                                    iCmd != 306)
                                {
                                    string s = String.Format("[RxSync] _{0}_ {1} Payload: {2}",
                                      iCmd, TimerMgt.GetRunningTimeUintMs().ToString(), sPack);
                                    UnityEngine.Debug.Log(s);   
                                }
                            }

                            _conn.OnPack(sPack);

                            //loop
                            ReadHead();
                            break;
                    }
                }
                else
                {
                    // Zero bytes with nothing pending means the peer closed. The loop exits after
                    // posting the event. On .NET a local Close also ends a blocked Receive with
                    // zero bytes, so a stop asked for here is not reported.
                    if (client.Available == 0 && !_stopRead)
                    {
                        //通知主线程连接断开
                        EventManager.PostEvent(Evt.NET_CMD_REMOTE_SERVER_DISCONNECTED, null);
                        UnityEngine.Debug.LogError("[RxSync] remote server disconnected.");
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Disposal ends the loop quietly. A socket error ends it too, and posts a disconnect
                // event unless a stop was asked for, as a local Close also raises one. Any other
                // exception is reported, and reading continues.
                if (e is System.ObjectDisposedException)
                {
                    break;
                }
                if (e is SocketException)
                {
                    if (!_stopRead)
                    {
                        //通知主线程连接断开
                        EventManager.PostEvent(Evt.NET_CMD_REMOTE_SERVER_DISCONNECTED, null);
                        UnityEngine.Debug.LogError("[RxSync]" + e.ToString());
                    }
                    break;
                }
                UnityEngine.Debug.LogError("[RxSync]" + e.ToString());
                //重置网络好点，关闭当前会话
                _conn.OnError();
            }
        }
    }

    /// <summary>
    /// Only sets the flag. The loop checks it before each Receive, so a thread blocked in Receive
    /// stops only after that call returns or throws.
    /// </summary>
    public void StopRead()
    {
        _stopRead = true; 
    }

    /// <summary>
    /// Clears the flag but starts no thread; DoRead has to be run again for reading to resume.
    /// </summary>
    public void StartRead()
    {
        _stopRead = false;
    }
}

//////////////////////////////////////////////////////////////////////
#region 坦克联网方案

public class NetConnectTransfer : MonoBehaviour
{

    /// <summary>
    /// The transfer socket, replaced on every ConnectTransfer call.
    /// </summary>
    public Socket _sockTransfer;
    string _ip;
    int _port;
  
    public RxSyncTransfer _rxSync;

    private System.Threading.Thread _recvThread;

    TxTransfer _tx;
    bool _isConn;
    public NetConnectTransfer()
    {
        // The reader and sender are created once, for the object's lifetime, and keep a reference
        // to this connection.
        _rxSync = new RxSyncTransfer(this);
        _tx = new TxTransfer(this);
    }
    int _retryConter = 0;
    /// <summary>
    /// Guards _packList, which the receive thread fills through OnPack and the main thread empties
    /// through Read or ReadAll.
    /// </summary>
    readonly object _plLock = new object();
    List<string> _packList = new List<string>();

    public bool ConnectTransfer(string ip, int port)
    {
        try
        {
            _sockTransfer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _sockTransfer.Connect(ip, port);

            // The reader thread is started on DoRead, and the loop below spins until the thread
            // reports alive. Only then is the connection marked usable.
            _recvThread = new System.Threading.Thread(_rxSync.DoRead);
            _recvThread.Start();

            while (!_recvThread.IsAlive) ;
            _isConn = true;
        }
        catch (Exception e)
        {
            // On a failed connect or thread start, false is returned without a connected event,
            // and _isConn keeps its old value.
            UnityEngine.Debug.Log(e.ToString());
            return false;
        }

        //连接成功
        EventManager.PostEvent(Evt.NET_STATE_CONNECTED_TRANSFER, null);
        return true;
    }
    public bool ReConnect(string ip, int port)
    {
        // Differs from ConnectTransfer only in calling StartRead on the reader first.
        _rxSync.StartRead();
        return ConnectTransfer(ip, port);
    }

    public bool isConn()
    {
        // Refreshes the cached flag from the socket's own Connected state, which the Send methods
        // then test.
        _isConn = _sockTransfer.Connected;
        return _sockTransfer.Connected;
    }

    public void Close()
    {
        // This clears the flag, so later sends and pings are skipped, and closes the socket,
        // which ends the blocking receive.
        _isConn = false;
        if (_sockTransfer != null)
        {
            _sockTransfer.Close();
        }
    }

    public int Send(String loginname, String token)
    {
        // Returns 0 without sending while not connected; otherwise it returns TxTransfer's result.
        // Send_Req and Send_Req_Leave follow the same rule.
        if (_isConn)
        {
            return _tx.SendPacket_LoginTransfer(loginname, token);
        }

        return 0;
    }

    public int Send_Req(String loginname)
    {
        if (_isConn)
        {
            return _tx.SendPacket_HunterReq(loginname);
        }

        return 0;
    }
    public int Send_Req_Leave(String loginname)
    {
        if (_isConn)
        {
            return _tx.SendPacket_HunterLeaveReq(loginname);
        }

        return 0;
    }

    public void SendPing()
    {
        if (_isConn)
        {
            _tx.SendPing();
        }
    }

    public void setConnState(bool state)
    {
        this._isConn = state;
    }

    /*
    *queue 方式获取包交给主线程
    */
    public string[] ReadAll()
    {
        // Copying and clearing under one lock means a pack that arrives meanwhile waits for the
        // next call rather than being lost.
        lock (_plLock)
        {
            string[] packs = new string[_packList.Count];
            _packList.CopyTo(packs);
            _packList.Clear();
            return packs;
        }
    }

    public string Read()
    {
        string pack = string.Empty;
        lock (_plLock)
        {
            // An empty queue gives string.Empty, not null; packs otherwise come out oldest first.
            if (_packList.Count <= 0)
            {
                return pack;
            }
            pack = _packList[0];
            _packList.RemoveAt(0);
            return pack;
        }
    }

    public void OnPack(string pack)
    {
        lock (_plLock)
        {
            _packList.Add(pack);
        }
    }
}

#endregion

#region 坦克联网方案

public class NetworkTransfer
{
    /// <summary>
    /// Each NetworkTransfer owns its own connection object, and each method forwards to it.
    /// </summary>
    private NetConnectTransfer _connTransfer = new NetConnectTransfer();

    public NetworkTransfer()
    {
    }

    public int SendPacketTrans(string loginName, string token)
    {
        return _connTransfer.Send(loginName, token);
    }

    public int SendPacketTrans_HunterLeaveReq(string loginName)
    {
        return _connTransfer.Send_Req_Leave(loginName);
    }

    public void SendPing()
    {
        _connTransfer.SendPing();
    }

    public string GetRecvPacketTrans()
    {
        return _connTransfer.Read();
    }

    public bool ConnectionStateTrans()
    {
        return _connTransfer.isConn();
    }

    public bool ConnectToServerTrans(string _ip, int _port)
    {
        UnityEngine.Debug.Log("transfer ip/port:" + _ip + "," + _port);
        return _connTransfer.ConnectTransfer(_ip, _port);
    }

    public bool ReConnectTrans(string _ip, ushort _port)
    {
        // The ushort port is widened to int for ConnectTransfer, so ports 0 to 65535 pass
        // unchanged.
        return _connTransfer.ReConnect(_ip, _port);
    }

    public void DisconnectFromServer()
    {
        _connTransfer.Close();
    }
}

#endregion


#region 坦克收发协议体

public class AppHeaderTrans
{
    /// <summary>
    /// HEAD_SIZE is three 4-byte fields, 12 bytes, the same header size the readers above use.
    /// </summary>
    public const int MAX_SIZE = (1024 * 1024); //1M max size
    public const int HEAD_SIZE = (sizeof(UInt32) + sizeof(UInt32) + sizeof(UInt32));

    public const byte VER = 1;
    public const byte DATA_FMT_JSON = 2;

    /// <summary>
    /// Static, so it holds the command of the most recently parsed header across all instances.
    /// </summary>
    public static int pkgCmd = 0;
   
    public int _pkgCmd;
    public int _pkgLen;
    public int _pkgSeq;

    public AppHeaderTrans()
    {

    }

    //接收的包头
    public AppHeaderTrans(byte[] buffer)
    {
        // Each field is read as 4 bytes and turned from network (big-endian) order into host
        // order, in the order command, length, sequence.
        int idx = 0;
        int tempInt = BitConverter.ToInt32(buffer, idx);
        _pkgCmd = IPAddress.NetworkToHostOrder(tempInt);
        idx += sizeof(UInt32);

        pkgCmd = _pkgCmd;
        tempInt = BitConverter.ToInt32(buffer, idx);
        _pkgLen = IPAddress.NetworkToHostOrder(tempInt);
        idx += sizeof(UInt32);

        tempInt = BitConverter.ToInt32(buffer, idx);
        _pkgSeq = IPAddress.NetworkToHostOrder(tempInt);
    }

    public bool IsValid()
    {
        // A header is valid only when its length is between 12 and 1048576 bytes inclusive, so a
        // 0-length header fails.
        if (_pkgLen > MAX_SIZE || _pkgLen < HEAD_SIZE)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Writes the three fields in network order at cursor and moves cursor forward 12. The caller
    /// must leave 12 free bytes there, or Array.Copy throws.
    /// </summary>
    public void ToBuffer(ref byte[] buffer, ref UInt32 cursor)
    {
        int tempInt = IPAddress.HostToNetworkOrder(_pkgCmd);
        byte[] bytePkgCmd = BitConverter.GetBytes(tempInt);
        Array.Copy(bytePkgCmd, 0, buffer, cursor, sizeof(UInt32));
        cursor += sizeof(UInt32);

        tempInt = IPAddress.HostToNetworkOrder(_pkgLen);
        bytePkgCmd = BitConverter.GetBytes(tempInt);
        Array.Copy(bytePkgCmd, 0, buffer, cursor, sizeof(UInt32));
        cursor += sizeof(UInt32);

        tempInt = IPAddress.HostToNetworkOrder(_pkgSeq);
        bytePkgCmd = BitConverter.GetBytes(tempInt);
        Array.Copy(bytePkgCmd, 0, buffer, cursor, sizeof(UInt32));
        cursor += sizeof(UInt32);
    }
}

#endregion
