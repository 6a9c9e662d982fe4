/*
 * Wraps one connected socket and turns its byte stream into packets. BeginRead starts an
 * asynchronous receive loop in which ReceiveData appends each chunk to PendingData and parses a
 * header: a type in the first two bytes, then a length ending at byte value 41, both turned into
 * text by the host's DecodeSegment. While a whole packet is buffered, the host's ProcessPacket
 * handles it through PendingData, PacketOffset, PacketLength and _type. Leftover bytes wait for
 * the next receive. Any receive or send failure, or a ProcessPacket that returns false, is
 * reported to the host as a closed session.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace NetConnect
{
    public class NetSession
    {
        /// <summary>
        /// Receive buffer size; one receive brings at most this many bytes, so a larger packet
        /// spans several receives.
        /// </summary>
        public static int DefaultBufferSize = 1024;
        /// <summary>
        /// Most bytes a session buffers while a packet is incomplete; beyond it the peer is cut off.
        /// </summary>
        public static int MaxPacketSize = 1024 * 1024;
        protected int _id;
        protected Socket _client;
        protected SessionHost _host;
        protected bool _Closed;

        protected Byte[] receiveBuffer;
        /// <summary>
        /// Bytes received but not yet consumed, valid up to _recvSize; ProcessPacket reads the
        /// current packet from this array.
        /// </summary>
        public Byte[] PendingData;
        public Int32 _recvSize;

        /// <summary>
        /// These three are set from the parsed header before each ProcessPacket call: payload
        /// length, packet type and payload start.
        /// </summary>
        public int PacketLength;
        public int _type;
        public int PacketOffset;
        
        public NetSession(SessionHost host, Socket client)
        {
            _client = client;
            _host = host;
            _Closed = false;

            // The socket handle value serves as the session id.
            _id = _client.Handle.ToInt32();
            receiveBuffer = new byte[DefaultBufferSize];
            PendingData = null;
            _recvSize = 0;
            // -1 means no header has been parsed; the same reset values are restored whenever the
            // buffer is dropped.
            PacketLength = -1;
            _type = -1;
            PacketOffset = 0;
        }
        public int SessionID 
        {
            get
            {
                return this._id;
            }
        }
        public SessionHost Host 
        {
            get
            {
                return this._host;
            }
        }
        public Socket Client
        {
            get
            {
                return _client;
            }
        }
        public bool IsClosed
        {
            get
            {
                return _Closed;
            }
        }
        /// <summary>
        /// Safe to call repeatedly, since only the first call does anything. Afterwards _client is
        /// null, so ToString, which reads the remote endpoint, needs an open session.
        /// </summary>
        public virtual void Close()
        {
            if (_Closed)
                return;
            _Closed = true;
            try
            {
                _client.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            _client.Close();
            _client = null;

        }
        public override string ToString()
        {
            String ret = String.Format("Session:{0},IP:{1}", _id, _client.RemoteEndPoint.ToString());
            return ret;
        }

        /// <summary>
        /// Call once after construction; each ReceiveData then schedules the next receive itself.
        /// </summary>
        public void BeginRead()
        {
            this._client.BeginReceive(receiveBuffer, 0, DefaultBufferSize, SocketFlags.None, new AsyncCallback(ReceiveData), this);
        }

        protected virtual void ReceiveData(IAsyncResult iar)
        {
            if (this._Closed || this._client == null)
                return;

            int read = 0;
            try
            {
                // A failed EndReceive leaves read at 0 and is treated as the peer closing the
                // connection.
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
            try
            {
                // Each chunk is appended by copying into a new array; _recvSize is the count of
                // valid bytes in PendingData.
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
                // Fewer than 5 bytes cannot hold a header, so the data waits for the next receive.
                if (_recvSize >= 5)
                {
                    String str1 = _host.DecodeSegment(PendingData, 0, 2);
                    if (int.TryParse(str1, out _type))
                    {
                        bool b = false;
                        // The length text starts at index 3 and ends at the first byte equal to
                        // 41; index 2 belongs to neither field.
                        int i = 3;
                        for (; i < _recvSize; i++)
                        {
                            if (PendingData[i] == 41)
                            {
                                str1 = _host.DecodeSegment(PendingData, 3, i - 3);
                                // The upper bound keeps PacketOffset + PacketLength within Int32.
                                // If indices 3–4 decode to "12" and index 5 is the delimiter,
                                // PacketOffset is 6 and the packet spans 6 + 12 = 18 bytes.
                                if (int.TryParse(str1, out PacketLength) && PacketLength >= 0 && PacketLength <= Int32.MaxValue - (i + 1))
                                {
                                    b = true;
                                }
                                break;
                            }
                        }
                        if (b)
                        {
                            PacketOffset = i + 1;
                            Int32 packSize = PacketOffset + PacketLength;
                            // An incomplete packet leaves everything buffered, and the header is
                            // parsed again from the start on the next receive.
                            if (packSize <= _recvSize)
                            {
                                do
                                {
                                    // ProcessPacket reads the packet in place, so the header
                                    // fields must be set before the call and PendingData trimmed
                                    // only after it.
                                    bool b1 = _host.ProcessPacket(this);
                                    if (!b1)
                                    {
                                        _recvSize = 0;
                                        PacketOffset = 0;
                                        PacketLength = -1;
                                        _type = -1;
                                        PendingData = null;
                                        // A refused packet discards the buffer and closes the
                                        // session; no further receive is scheduled.
                                        _host.OnSessionClosed(this);
                                        return;
                                    }
                                    // Only the handled packet's bytes are removed: 30 buffered
                                    // bytes with an 18-byte packet leave 12, which are copied into
                                    // a new PendingData.
                                    _recvSize -= packSize;
                                    if (_recvSize > 0)
                                    {
                                        // After a packet of one of these types, any bytes that
                                        // follow it are dropped instead of parsed.
                                        if (_type == 1 || _type == 3 || _type == 21 || _type == 98 || _type == 96)
                                        {
                                            _recvSize = 0;
                                            PendingData = null;
                                            break;
                                        }
                                        byte[] newBuff = new byte[_recvSize];
                                        Array.Copy(PendingData, packSize, newBuff, 0, _recvSize);
                                        PendingData = newBuff;
                                        // The next header is parsed the same way. If it cannot be
                                        // parsed yet, or fewer than 5 bytes remain, the loop ends
                                        // and the bytes wait for more data.
                                        if (_recvSize >= 5)
                                        {
                                            b = false;
                                            String strType = _host.DecodeSegment(PendingData, 0, 2);
                                            if (int.TryParse(strType, out _type))
                                            {
                                                for (i = 3; i < _recvSize; i++)
                                                {
                                                    if (PendingData[i] == 41)
                                                    {
                                                        str1 = _host.DecodeSegment(PendingData, 3, i - 3);
                                                        if (int.TryParse(str1, out PacketLength) && PacketLength >= 0 && PacketLength <= Int32.MaxValue - (i + 1))
                                                        {
                                                            PacketOffset = i + 1;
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
                                        // The buffer held exactly this packet, so it is emptied.
                                        _recvSize = 0;
                                        PacketLength = -1;
                                        PendingData = null;
                                        break;
                                    }
                                } while (packSize <= _recvSize);
                                // The header fields are cleared even when bytes remain, because
                                // the next receive parses the header again.
                                PacketOffset = 0;
                                PacketLength = -1;
                                _type = -1;
                            }
                        }
                        else
                        {
                            // If no valid header appears within the first 20 bytes, the buffer is
                            // dropped; with fewer bytes it waits for more data.
                            if (_recvSize >= 20)
                            {
                                _recvSize = 0;
                                PacketOffset = 0;
                                PacketLength = -1;
                                _type = -1;
                                PendingData = null;
                            }
                        }
                    }
                    else
                    {
                        // A type field that does not parse as an integer drops everything received
                        // so far.
                        _recvSize = 0;
                        PacketOffset = 0;
                        PacketLength = -1;
                        _type = -1;
                        PendingData = null;
                    }
                }
                // The receive is started again only while the session is open, so a close during
                // processing ends the loop.
                if (!_Closed && _client != null)
                    _client.BeginReceive(receiveBuffer, 0, DefaultBufferSize, SocketFlags.None, new AsyncCallback(ReceiveData), this);
            }
            catch (System.IO.IOException ex)
            {
                // Every failure path ends in OnSessionClosed; the host decides what closing means.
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
        /// <summary>
        /// Sends synchronously on the caller's thread. On a closed session nothing is sent, and a
        /// failure is reported as a closed session instead of being thrown.
        /// </summary>
        public void Send(Byte[] data)
        {
            try
            {
                if (!_Closed && _client != null)
                    _client.Send(data, 0, data.Length, SocketFlags.None);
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
