/*
 * Asynchronous counterpart of the blocking reader. StartRead allocates a fresh StateObjectTransfer
 * sized for the expected header or payload and calls BeginReceive. ReceiveCallback keeps filling
 * that buffer; once it is full, it parses the header or passes the payload to the connection's
 * RxSyncTransfer.DistributorTrans. Each finished step starts the next read from inside the
 * callback, so only one receive is outstanding at a time. The chain stops on an invalid header,
 * when the peer closes, or on a socket failure.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using System.Linq;

/// <summary>
/// Per-read state passed through BeginReceive. buffer is sized exactly to the bytes expected, and
/// offset counts how many have arrived.
/// </summary>
public class StateObjectTransfer
{
    public Socket workSocket = null;
    public int bufferSize = 0;
    public byte[] buffer;
    public int offset = 0;
    public RxTransferState rxState = RxTransferState.READ_HEAD;
    public StateObjectTransfer(RxTransferState state, int dataSize,Socket sock)
    {
        bufferSize = dataSize;
        buffer = new byte[dataSize];
        rxState = state;
        workSocket = sock;
    }
}
public class RxTransfer
{
    private NetConnectTransfer _conn;
    public RxTransfer(NetConnectTransfer conn)
    {
        _conn = conn;
    }
    public void StartRead()
    {
        // A header is 12 bytes.
        StartRead(RxTransferState.READ_HEAD, 12 );
    }
    public void StartRead(RxTransferState state, int dataSize)
    {
        try
        {
            // Each header or payload gets a new state object and buffer, so a payload array
            // already dispatched is not overwritten by the next read.
            StateObjectTransfer stateObject = new StateObjectTransfer(state, dataSize, _conn._sockTransfer);
            _conn._sockTransfer.BeginReceive( stateObject.buffer, stateObject.offset,
                stateObject.bufferSize, 0,
                new AsyncCallback(ReceiveCallback), stateObject);
        }
        catch (Exception e)
        {
            Debug.LogError("[Rx StartRead]" + e.ToString());
        }
    }
    void ReceiveCallback(IAsyncResult ar)
    {
        try
        {
            StateObjectTransfer state = (StateObjectTransfer)ar.AsyncState;
            Socket client = state.workSocket;
            // Read data from the remote device.
            int bytesRead = client.EndReceive(ar);
            if (bytesRead > 0)
            {
                state.offset += bytesRead;
                switch (state.rxState)
                {
                    case RxTransferState.READ_HEAD:
                        // The header is parsed only once all 12 bytes are in; otherwise the
                        // receive continues into the rest of the buffer.
                        if (state.offset == state.bufferSize)
                        {
                            AppHeader appHeader = new AppHeader(state.buffer);
                            if (!appHeader.IsValid() || appHeader._pkgLen < 12)
                            {
                                Debug.LogError("[Rx] app header invalid");
                                return;
                            }
                            else if (appHeader._pkgLen == 12)
                            {
                                // A header-only packet (length 12) is dispatched with an empty
                                // array.
                                _conn._rxSync.DistributorTrans(new byte[0]);
                                StartRead();
                            }
                            else
                            {
                                // e.g. _pkgLen 100 starts an 88-byte payload read.
                                StartRead(RxTransferState.READ_PAYLOAD, appHeader._pkgLen-12);
                            }
                        }
                        else
                        {
                            // and continue read left part of header
                            client.BeginReceive(
                             state.buffer,
                             state.offset, state.bufferSize - state.offset,
                             0, new AsyncCallback(ReceiveCallback), state);
                        }
                        break;
                    case RxTransferState.READ_PAYLOAD:
                        if (state.offset == state.bufferSize)
                        {
                            // This buffer is exactly the payload length, so DistributorTrans reads
                            // its full Length.
                            _conn._rxSync.DistributorTrans(state.buffer);
                            StartRead();
                        }
                        else
                        {
                            // and continue read left part of payload
                            client.BeginReceive(
                             state.buffer,
                             state.offset, state.bufferSize - state.offset,
                             0, new AsyncCallback(ReceiveCallback), state);
                        }
                        break;
                }
            }
            else if(client.Available == 0)
            {
                // Zero bytes read with nothing pending is treated as the peer closing, and no new
                // receive is started.
                Debug.LogError("[RxTransfer] remote server disconnected.");
                return;
            }
        }
        catch (Exception e)
        {
            // A disposed or failed socket ends the chain without logging; other exceptions are
            // logged and also leave no receive pending.
            if(e is ObjectDisposedException)
            {
                return;
            }else if(e is SocketException)
            {
                return ;
            }
            Debug.LogError("[Rx]"+e.ToString());
        }
    }

   
}
