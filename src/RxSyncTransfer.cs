/*
 * Blocking receive loop for the transfer connection. DoRead reads a 12-byte header, then reads the
 * payload length that header announces, and passes each complete payload to DistributorTrans
 * before going back to header reading. The fields size (bytes still wanted), offset and buffer
 * hold the read state; ReadHead and ReadPayload reset them. The payload buffer grows when a larger
 * packet arrives and is reused otherwise. The loop ends when the static _stopRead flag is set
 * through StopRead, when a header is invalid, when the peer closes, or on a socket error.
 */
using System;
using System.Text;
using System.Xml;
using System.Net.Sockets;
using System.Net;
using UnityEngine;

public class RxSyncTransfer
{
    private NetConnectTransfer _conn;
    private Socket client;
    private int sizeH = 12;
    private int sizeP = 1024;
    
    /// <summary>
    /// Static and volatile, so a StopRead call from another thread ends every instance's loop at
    /// its next check.
    /// </summary>
    public static volatile bool _stopRead;
    private RxTransferState state;
    private int size;
    private byte[] bufferH;
    /// <summary>
    /// Holds at least sizeP bytes and can be longer than the current payload, so code reading it
    /// relies on offset rather than Length.
    /// </summary>
    private byte[] bufferP;
    private byte[] buffer;
    private int offset;
    public RxSyncTransfer(NetConnectTransfer conn)
    {
        _conn = conn;
        bufferH = new byte[sizeH];
        bufferP = new byte[sizeP];

    }
    void ReadHead()
    {
        state = RxTransferState.READ_HEAD;
        size = 12;
        buffer = bufferH;
        offset = 0;
    }
    /// <summary>
    /// With len 2000 and sizeP 1024, a new 2000-byte buffer replaces the old one and sizeP becomes
    /// 2000; smaller payloads then reuse that buffer.
    /// </summary>
    void ReadPayload(int len)
    {
        state = RxTransferState.READ_PAYLOAD;
        size = len;
        if(size>sizeP){
            sizeP = size;
            bufferP = new byte[sizeP];
            Debug.Log("[Rx] buffer len for payload increased:"+sizeP);
        }
        buffer = bufferP;
        offset = 0;
    }
    public void DoRead()
    {
        int received = 0;
        client = _conn._sockTransfer;
        ReadHead();
        while (!_stopRead)
        {
            try
            {
                // A header announcing exactly 12 bytes leaves size 0 for the payload, so Receive
                // is skipped and the payload buffer is dispatched with offset 0.
                if(size==0){
                    DistributorTrans(buffer);
                    ReadHead();
                    continue;
                }
                received = client.Receive(buffer,offset,size,SocketFlags.None);
                if (received > 0)
                {
                    offset += received;
                    size -= received;
                    // After a partial read the loop goes round again, with offset advanced and
                    // size reduced, until the whole header or payload has arrived.
                    if(size>0) continue;
                    switch (state)
                    {
                        case RxTransferState.READ_HEAD:
                            AppHeaderTrans header = new AppHeaderTrans(buffer);
                            // Returning ends the loop for good; a _pkgLen below 12 would give a
                            // negative payload length.
                            if (!header.IsValid() || header._pkgLen < 12)
                            {
                                Debug.LogError("[Rx] app header invalid");
                                return;
                            }
                                // The payload length is the package length minus the 12-byte
                                // header, e.g. _pkgLen 50 reads 38 bytes.
                                ReadPayload(header._pkgLen-12);
                              
                            break;
                        case RxTransferState.READ_PAYLOAD:
                            DistributorTrans(buffer);
                                ReadHead();
                                break;
                    }
                }
                else if(client.Available ==0)
                {
                    // Receive returning 0 while no bytes are pending is treated as the peer
                    // closing.
                    Debug.LogError("[RxSyncTransfer] remote server disconnected.");
                    break;
                }
            }
            catch (Exception e)
            {
                // A disposed or failed socket ends the loop. Any other exception is logged and
                // reading restarts at a fresh header, dropping any partial packet.
                if (e is ObjectDisposedException)
                {
                    break;
                }
                else if (e is SocketException)
                {
                    break;
                }
                Debug.LogError("[Rx]" + e.ToString());
                ReadHead();
            }
        }
    }

    public void StopRead()
    {
        _stopRead = true;
    }
    public void StartRead()
    {
        _stopRead = false;
    }
   
    /// <summary>
    /// The command comes from the static AppHeaderTrans.pkgCmd, not from data. Each handled case
    /// reads a 4-byte network-order result code from the start of data, where 0 means success.
    /// </summary>
    public void DistributorTrans(byte[] data)
    {
        switch ((uint)AppHeaderTrans.pkgCmd)
        {
            case 1:
                ControlMgr.GetControl<PingCtrl>().ResetTrans();
                break;
            case 131074:
                int nIndex = 0;
                int code = System.BitConverter.ToInt32(data, nIndex);
                int vv = System.Net.IPAddress.NetworkToHostOrder((int)code);
                if (vv == 0)
                {
                    Debug.Log("request transfer");
                    EventManager.PostEvent(Evt.NET_STATE_LOGIN_TRANSFER, null);
                    // On success it sends a request built from the two stored player preferences
                    // joined together.
                    _conn.Send_Req(PlayerPrefs.GetString("PID") + PlayerPrefs.GetString("UID"));
                }
                else
                {
                    Debug.Log("error code trans login, code:" + vv);
                }

                break;

            case 263442:
                int offset = 0;
                int code1 = System.BitConverter.ToInt32(data, offset);
                int vv1 = System.Net.IPAddress.NetworkToHostOrder((int)code1);
                offset += 4;
                byte userType = data[offset];
                offset += 1;
                Debug.Log("userType:"+ userType);
                Config.userType = userType;
                Config.SetConfig();
                // For the shared payload buffer, the text ends at this.offset (the bytes actually
                // read), because bufferP may be longer than the payload; for any other array the
                // whole array is used. The text starts after the 4-byte code and the 1-byte
                // userType, e.g. a 40-byte payload yields 35 bytes of XML.
                string content = Encoding.UTF8.GetString(data, offset, ((data == bufferP ? this.offset : data.Length) - offset));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(content);
                // Expects a Result root. The text of each Data child is stored as the player's
                // Pass, so if there are several, the last one wins.
                XmlNodeList root = doc.SelectSingleNode("Result").ChildNodes;
                foreach (XmlNode node in root)
                {
                    XmlElement ne = (XmlElement)node;
                    if (ne.Name.Equals("Data"))
                    {
						ModelMgr.GetModel<PlayerModel>().Pass = ne.InnerText;
                    }
                }
				Debug.Log("Pass:" + ModelMgr.GetModel<PlayerModel>().Pass);
                // userType and Pass are stored before the result code is checked, so they change
                // even when the code reports an error.
                if (vv1 == 0)
                {
                    Debug.Log("Xml result");
                    // bRelogin equal to 2 takes the reconnect path; any other value runs the
                    // automatic logon.
                    if(Utils.GetMain().bRelogin==2)
                        ControlMgr.GetControl<HallCtrl>().Reconnect(0,null);
                    else
                        ControlMgr.GetControl<HallCtrl>().AutoLogon();
                    EventManager.PostEvent(Evt.NET_STATE_TRANSFER_ENTER_SUCESS, null);

                } else
                {
                    Debug.Log("error code trans request");
                }
                break;
            case 263444:
                int offset3 = 0;
                int code3 = System.BitConverter.ToInt32(data, offset3);
                int vv3 = System.Net.IPAddress.NetworkToHostOrder((int)code3);
                offset3 += 4;
                // The 8 bytes after the code are read as a double in machine byte order, with no
                // network-order conversion, unlike the code.
                double score = System.BitConverter.ToDouble(data, offset3);
              

                if (vv3 == 0)
                {
                    Debug.Log("hunter leave");
                }
                else
                {
                    Debug.Log("error code");
                }

                break;
        }
    }
}
