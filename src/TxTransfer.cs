/*
 * Builds packets for the transfer connection and sends them with blocking socket writes. Each
 * SendPacket method fills a fixed-size body, puts a 12-byte AppHeaderTrans carrying the command
 * and total length in front of it, and passes the result to Send. The login packet carries a name
 * in a 30-byte field followed by a 16-byte token decoded from hex. The hunter enter and leave
 * requests carry only the 30-byte name, and ping is a bare header.
 */
using System;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using System.IO.Compression;


public class TxTransfer
{
    private NetConnectTransfer _conn;
    public TxTransfer(NetConnectTransfer conn)
    {
        _conn = conn;
    }
    /// <summary>
    /// Turns each pair of hex digits into one byte, high digit first: "1f" gives 1*16+15 = 31.
    /// Base-16 Convert.ToInt32 accepts upper or lower case; an odd-length string throws when the
    /// last digit has no partner.
    /// </summary>
    public static byte[] hexStringToByteArray(string s)
    {
        char[] c = s.ToCharArray();
        byte[] b = new byte[c.Length / 2];
        for (int i = 0; i < c.Length; i += 2)
        {
            int temp = Convert.ToInt32(c[i].ToString(), 16);
            int temp1 = Convert.ToInt32(c[i + 1].ToString(), 16);
            byte[] a = BitConverter.GetBytes((temp << 4) + temp1);
            b[i / 2] = a[0];
        }
        return b;
    }
    public int SendPacket_LoginTransfer(string loginName, string token)
    {
        byte[] nameByte = System.Text.Encoding.UTF8.GetBytes(loginName);
        byte[] tokenByte = TxTransfer.hexStringToByteArray(token);
        // Fixed layout: the name fills bytes 0 to 29, zero-padded, and the token fills bytes 30 to
        // 45. A name over 30 UTF-8 bytes or a token over 16 bytes makes Array.Copy throw.
        byte[] data = new byte[30 + 16];
        Array.Copy(nameByte, 0, data, 0, nameByte.Length);
        Array.Copy(tokenByte, 0, data, 30, tokenByte.Length);
        AppHeaderTrans header = new AppHeaderTrans();
        header._pkgCmd = 69634;
        // 12 + 46 = 58 bytes in all.
        header._pkgLen = 12 + data.Length;
        uint offset = 0;
        byte[] packBuff = new byte[header._pkgLen];
        header.ToBuffer(ref packBuff, ref offset);
        Array.Copy (data, 0, packBuff, offset, data.Length);
        offset += (uint)data.Length;
        UnityEngine.Debug.Log("send login transfer");
        return Send(packBuff);
    }
    public int SendPacket_HunterReq(string loginName)
    {
        byte[] nameByte = System.Text.Encoding.UTF8.GetBytes(loginName);
        
        byte[] data = new byte[30];
        Array.Copy(nameByte, 0, data, 0, nameByte.Length);
        AppHeaderTrans header = new AppHeaderTrans();
        header._pkgCmd = 0x40511;
        // 12 + 30 = 42 bytes in all.
        header._pkgLen = 12 + data.Length;
        UnityEngine.Debug.Log("send huneter enter transfer");

        uint offset = 0;
        byte[] packBuff = new byte[header._pkgLen];
        header.ToBuffer(ref packBuff, ref offset);
        Array.Copy(data, 0, packBuff, offset, data.Length);
        offset += (uint)data.Length;

        return Send(packBuff);
    }

    public int SendPacket_HunterLeaveReq(string loginName)
    {
        byte[] nameByte = System.Text.Encoding.UTF8.GetBytes(loginName);
      
        byte[] data = new byte[30];
        Array.Copy(nameByte, 0, data, 0, nameByte.Length);
        AppHeaderTrans header = new AppHeaderTrans();
        header._pkgCmd = 0x40513;
        header._pkgLen = 12 + data.Length;
        UnityEngine.Debug.Log("send hunter leave transfer");
        uint offset = 0;
        byte[] packBuff = new byte[header._pkgLen];
        header.ToBuffer(ref packBuff, ref offset);
        Array.Copy(data, 0, packBuff, offset, data.Length);
        offset += (uint)data.Length;

        return Send(packBuff);
    }

    public int SendPing()
    {


        AppHeaderTrans header = new AppHeaderTrans();
        header._pkgCmd = 1;
        // A ping has no body, so the package length is just the header.
        header._pkgLen = 12;
        UnityEngine.Debug.Log("send ping transfer");
        uint offset = 0;
        byte[] packBuff = new byte[header._pkgLen];
        header.ToBuffer(ref packBuff, ref offset);
    


        return Send(packBuff);
    }
    int Send(byte[] packBuff)
    {
        // Returns 0 without sending when the socket isn't connected.
        if (!_conn._sockTransfer.Connected)
            return 0;
        try
        {
            uint stateTotalBytesSend = (uint)packBuff.Length;
            uint stateOffset = 0;

            // Loops until every byte is written, moving past however many bytes each Send reports.
            while (stateTotalBytesSend != 0)
            {
                int llen = _conn._sockTransfer.Send(packBuff, (int)stateOffset, (int)stateTotalBytesSend, SocketFlags.None);
                stateOffset += (uint)llen;
                stateTotalBytesSend -= (uint)llen;
            }
            // The remaining count is zero here, so a full send and a caught failure both return 0.
            return (int)stateTotalBytesSend;
        }
        catch(Exception e)
        {
            UnityEngine.Debug.Log("send error:" + e.ToString());
            return 0;
        }
      
    }
}
