using System;
using System.Net;

/// <summary>
/// 12-byte header of the game-server socket, in network byte order: the packet length (header
/// included), the version and data format bytes that AppHeaderTrans names, two reserved bytes and
/// a sequence number.
/// </summary>
public class AppHeader
{
	public const int HEAD_SIZE = 12;

	public int _pkgLen;
	public byte _ver = AppHeaderTrans.VER;
	public byte _dataFmt = AppHeaderTrans.DATA_FMT_JSON;
	public short _reserved;
	public int _pkgSeq;

	public AppHeader()
	{
	}

	//接收的包头
	public AppHeader(byte[] buffer)
	{
		_pkgLen = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buffer, 0));
		_ver = buffer[4];
		_dataFmt = buffer[5];
		_reserved = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(buffer, 6));
		_pkgSeq = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buffer, 8));
	}

	public bool IsValid()
	{
		return _pkgLen >= HEAD_SIZE && _pkgLen <= AppHeaderTrans.MAX_SIZE
			&& _ver == AppHeaderTrans.VER && _dataFmt == AppHeaderTrans.DATA_FMT_JSON;
	}

	public string ToLog()
	{
		return string.Format("len:{0} ver:{1} fmt:{2} seq:{3}", _pkgLen, _ver, _dataFmt, _pkgSeq);
	}

	/// <summary>
	/// Writes the 12 bytes at cursor and moves cursor past them.
	/// </summary>
	public void ToBuffer(ref byte[] buffer, ref UInt32 cursor)
	{
		Array.Copy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(_pkgLen)), 0, buffer, cursor, 4);
		buffer[cursor + 4] = _ver;
		buffer[cursor + 5] = _dataFmt;
		Array.Copy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(_reserved)), 0, buffer, cursor + 6, 2);
		Array.Copy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(_pkgSeq)), 0, buffer, cursor + 8, 4);
		cursor += HEAD_SIZE;
	}
}
