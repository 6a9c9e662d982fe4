/*
 * Session used by GameTcpClient. It parses the same framing as NetSession with two differences.
 * Packets of type 2 or 77 carry two delimited length fields whose sum is the payload length.
 * Whenever a packet is still incomplete, the host's PartialPacketReceived event is raised, so the
 * host must be a GameTcpClient. No packet type here causes trailing bytes to be dropped.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace NetConnect
{
    public class FramedSession : NetSession
    {
        public FramedSession(SessionHost host, Socket client)
            : base(host, client)
        {

        }
        /// <summary>
        /// Only starting the next receive is inside a try here; buffering and packet handling run
        /// without one.
        /// </summary>
        protected override void ReceiveData(IAsyncResult iar)
        {
            if (this._Closed || this._client == null)
                return;

            int read = 0;
            try
            {
                read = this._client.EndReceive(iar);
            }
            catch (Exception)
            {
            }
            if (read <= 0)
            {
                _host.OnSessionClosed(this);
                return;
            }
            

            // Appends the new chunk exactly as the base class does.
            if (PendingData == null)
            {
                PendingData = new byte[read];
                Array.Copy(receiveBuffer, 0, PendingData, 0, read);
                _recvSize = read;
            }
            else
            {
                byte[] newBuff = new byte[_recvSize + read];
                PendingData.CopyTo(newBuff, 0);
                Array.Copy(receiveBuffer, 0, newBuff, _recvSize, read);
                PendingData = newBuff;
                _recvSize += read;
            }
            if (_recvSize > MaxPacketSize)
            {
                _host.OnSessionClosed(this);
                return;
            }
            if (_recvSize >= 5)
            {
                String str1 = _host.DecodeSegment(PendingData, 0, 2);
                if (int.TryParse(str1, out _type))
                {
                    bool b = false;
                    int i2 = 3;
                    // Types 2 and 77 use two length fields, each ending at byte 41: dataLen runs
                    // from index 3 to the first delimiter, and intLen runs from there to the
                    // second.
                    if (_type == 2 || _type == 77)
                    {
                        int lenStart = 0;
                        int dataLen = -1;
                        int intLen = -1;
                        for (; i2 < _recvSize; i2++)
                        {
                            if (PendingData[i2] == 41)
                            {
                                // lenStart stays 0 until the first length parses, which separates
                                // the first delimiter from the second.
                                if (lenStart == 0)
                                {
                                    str1 = _host.DecodeSegment(PendingData, 3, i2 - 3);
                                    if (int.TryParse(str1, out dataLen))
                                    {
                                        b = true;
                                        lenStart = i2 + 1;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    str1 = _host.DecodeSegment(PendingData, lenStart, i2 - lenStart);
                                    if (int.TryParse(str1, out intLen))
                                    {
                                        b = true;
                                        
                                    }
                                    else
                                    {
                                        intLen = -1;
                                        break;
                                    }
                                    // The scan stops at the second delimiter, so i2 is its index
                                    // and the payload starts right after it.
                                    break;
                                }
                            }
                        }
                        // Both lengths must have parsed and their sum must fit in Int32. If the
                        // header decodes to "10" and "4" with the second delimiter at index 8,
                        // PacketOffset is 9 and PacketLength is 14. If the second delimiter has
                        // not arrived yet, intLen stays -1 and the data waits.
                        if (dataLen >= 0 && intLen >= 0 && dataLen <= Int32.MaxValue - intLen - (i2 + 1))
                        {
                            b = true;
                            PacketLength = dataLen + intLen;
                        }
                        else
                        {
                            b = false;
                        }
                    }
                    else
                    {
                        // All other types use the single length field, as in NetSession.
                        for (; i2 < _recvSize; i2++)
                        {
                            if (PendingData[i2] == 41)
                            {
                                str1 = _host.DecodeSegment(PendingData, 3, i2 - 3);
                                if (int.TryParse(str1, out PacketLength) && PacketLength >= 0 && PacketLength <= Int32.MaxValue - (i2 + 1))
                                {
                                    b = true;
                                }
                                break;
                            }
                        } 
                    }

                    

                    
                    if (b)
                    {
                        PacketOffset = i2 + 1;
                        Int32 packSize = PacketOffset + PacketLength;
                        // When the header parsed but the packet is not all here, the
                        // partial-packet event fires and the bytes stay buffered.
                        if (packSize <= _recvSize)
                        {
                            do
                            {
                                // ProcessPacket reads PendingData in place using the fields set
                                // above; a false result drops the buffer and closes the session.
                                bool b1 = _host.ProcessPacket(this);
                                if (!b1)
                                {
                                    _recvSize = 0;
                                    PacketOffset = 0;
                                    PacketLength = -1;
                                    _type = -1;
                                    PendingData = null;
                                    _host.OnSessionClosed(this);
                                    return;
                                }
                                // The handled packet is removed and the remainder copied to a new
                                // PendingData, as in the base class.
                                _recvSize -= packSize;
                                if (_recvSize > 0)
                                {
                                    byte[] newBuff = new byte[_recvSize];
                                    Array.Copy(PendingData, packSize, newBuff, 0, _recvSize);
                                    PendingData = newBuff;
                                    if (_recvSize >= 5)
                                    {
                                        b = false;
                                        String strType = _host.DecodeSegment(PendingData, 0, 2);
                                        if (int.TryParse(strType, out _type))
                                        {
                                            // Later packets in the same buffer are parsed with the
                                            // same header rules as the first one.
                                            if (_type == 2 || _type == 77)
                                            {
                                                int lenStart = 0;
                                                int dataLen = -1;
                                                int intLen = -1;
                                                for (i2 = 3; i2 < _recvSize; i2++)
                                                {
                                                    if (PendingData[i2] == 41)
                                                    {
                                                        if (lenStart == 0)
                                                        {
                                                            str1 = _host.DecodeSegment(PendingData, 3, i2 - 3);
                                                            if (int.TryParse(str1, out dataLen))
                                                                lenStart = i2 + 1;
                                                            else
                                                                break;
                                                        }
                                                        else
                                                        {
                                                            str1 = _host.DecodeSegment(PendingData, lenStart, i2 - lenStart);
                                                            if (!int.TryParse(str1, out intLen))
                                                                intLen = -1;
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (dataLen >= 0 && intLen >= 0 && dataLen <= Int32.MaxValue - intLen - (i2 + 1))
                                                {
                                                    PacketLength = dataLen + intLen;
                                                    PacketOffset = i2 + 1;
                                                    packSize = PacketOffset + PacketLength;
                                                    b = true;
                                                }
                                            }
                                            else
                                            for (i2 = 3; i2 < _recvSize; i2++)
                                            {
                                                if (PendingData[i2] == 41)
                                                {
                                                    str1 = _host.DecodeSegment(PendingData, 3, i2 - 3);
                                                    if (int.TryParse(str1, out PacketLength) && PacketLength >= 0 && PacketLength <= Int32.MaxValue - (i2 + 1))
                                                    {
                                                        PacketOffset = i2 + 1;
                                                        packSize = PacketOffset + PacketLength;
                                                        b = true;
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                        if (!b)
                                            break;
                                    }
                                    else
                                    {

                                        break;
                                    }
                                }
                                else
                                {
                                    // The buffer held exactly the handled packets, so it is
                                    // emptied.
                                    _recvSize = 0;
                                    PacketLength = -1;
                                    PendingData = null;
                                    break;
                                }
                            } while (packSize <= _recvSize);
                            // Cleared so that the next receive starts header parsing from scratch.
                            PacketOffset = 0;
                            PacketLength = -1;
                            _type = -1;
                        }
                        else
                        {
                            ((GameTcpClient)(this._host)).RaisePartialPacketReceived();
                        }
                    }
                    else
                    {
                        // If no valid header appears within 20 bytes, the buffer is dropped;
                        // otherwise it stays and the partial-packet event fires.
                        if (_recvSize >= 20)
                        {
                            _recvSize = 0;
                            PacketOffset = 0;
                            PacketLength = -1;
                            _type = -1;
                            PendingData = null;
                        }
                        else
                        {
                            ((GameTcpClient)(this._host)).RaisePartialPacketReceived();
                        }
                    }
                }
                else
                {
                    // A type field that does not parse as an integer drops everything received so
                    // far.
                    _recvSize = 0;
                    PacketOffset = 0;
                    PacketLength = -1;
                    _type = -1;
                    PendingData = null;
                }
            }
            

            try
            {
                // The receive is started again only while the session is open; any failure to
                // start it closes the session.
                if (!_Closed && _client != null)
                    _client.BeginReceive(receiveBuffer, 0, DefaultBufferSize, SocketFlags.None, new AsyncCallback(ReceiveData), this);
            }
            catch (System.IO.IOException ex)
            {
                if (ex.InnerException is SocketException)
                {
                    SocketException se = ex.InnerException as SocketException;
                    if (se.ErrorCode == 10054)
                        _host.OnSessionClosed(this);
                    else
                        _host.OnSessionClosed(this);
                }
                else
                    _host.OnSessionClosed(this);
            }
            catch (ObjectDisposedException)
            {
                _host.OnSessionClosed(this);
            }
            catch (Exception)
            {
                _host.OnSessionClosed(this);
            }
        }
    }
}
