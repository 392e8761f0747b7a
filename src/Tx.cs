/*
 * Sends UTF-8 string packets on the main connection. SendPacket puts a 12-byte AppHeader in front
 * of the text, with a length covering header plus text, and SendAysn starts an asynchronous write
 * on the connection's TcpClient stream. SendCallback tracks the offset and the bytes remaining in
 * a StateObject and issues another write for any remainder. Failures are passed to the
 * connection's OnError.
 */
using System;
using System.Text;
using System.Net.Sockets;
using UnityEngine;

public class Tx
{
    /// <summary>
    /// Carries the buffer, the bytes still to send and the current offset from the begin call to
    /// its callback.
    /// </summary>
    internal class StateObject
    {
        public TcpClient stateTcpClient;

        public uint stateTotalBytesSend;

        public uint stateOffset;

        public byte[] stateBuffer;
    }

    private NetConnect _conn;

    private NetworkStream _stream;
    public Tx(NetConnect conn)
    {
        _conn = conn;
    }

    public int SendPacket(string data)
    {

        AppHeader header = new AppHeader();
        byte[] value = System.Text.Encoding.UTF8.GetBytes(data);
        // e.g. "abc" gives _pkgLen 15: 12 header bytes plus 3 text bytes.
        header._pkgLen = 12 + value.Length;
        uint offset = 0;
        byte[] packBuff = new byte[header._pkgLen];
        header.ToBuffer(ref packBuff, ref offset);
        Array.Copy(value, 0, packBuff, offset, value.Length);
        offset += (uint)value.Length;
        SendAysn(packBuff);

        // Returns 0 in every case; the outcome of the write is reported only through the callback.
        return 0;
    }

    void SendAysn(byte[] packBuff)
    {
        try
        {
            {

                uint stateTotalBytesSend = (uint)packBuff.Length;
                uint stateOffset = 0;

                // Nothing is sent when the stream can't write, and that case reports no error.
                if (_conn._sock.GetStream().CanWrite)
                {

                    StateObject state = new StateObject();
                    state.stateTcpClient = _conn._sock;
                    state.stateTotalBytesSend = stateTotalBytesSend;
                    state.stateOffset = stateOffset;
                    state.stateBuffer = packBuff;
                    _conn._sock.GetStream().BeginWrite(packBuff, (int)stateOffset, (int)stateTotalBytesSend, new AsyncCallback(SendCallback), state);
                }
            }
        }
        catch (Exception)
        {
            _conn.OnError();
        }
        return;
    }

    void SendCallback(IAsyncResult ar)
    {
        StateObject local_State = null;
        int llen = -1;
        Socket client = null;
        try
        {
            local_State = (StateObject)(ar.AsyncState);
            client = local_State.stateTcpClient.Client;
            llen = -1;
            // If the socket is disconnected, the callback returns without reporting an error.
            if (!client.Connected)
                return;

            llen = client.EndSend(ar);
            if (llen <= 0)
            {
                Debug.Log("packBuff error");
                _conn.OnError();
                return;
            }

            // Advances by the bytes written; if a 15-byte packet reports 10 sent, the next write
            // starts at offset 10 with 5 bytes.
            local_State.stateOffset += (uint)llen;
            local_State.stateTotalBytesSend -= (uint)llen;

            if (local_State.stateTotalBytesSend > 0)
                local_State.stateTcpClient.GetStream().BeginWrite(local_State.stateBuffer, (int)local_State.stateOffset, (int)local_State.stateTotalBytesSend, new AsyncCallback(SendCallback), local_State);
        }


        catch (System.Exception ex)
        {
            Debug.LogError("SOCKE Write Exception " + ex);
            _conn.OnError();
        }
    }

}
