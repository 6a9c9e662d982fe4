/*
 * Receives length-framed packets on one TCP socket and passes each complete frame to its
 * SessionHost. BeginRead starts a single outstanding receive. Every completion appends the new
 * bytes to packetBuffer and parses a header made of a two-digit type, a separator byte, decimal
 * length digits and ')'. It then calls the host's ValidatePacket once per complete frame before
 * re-arming the receive. The host decodes header bytes through DecodeBytes and reads the frame
 * from the public fields, and every socket failure ends in OnSessionClosed.
 */
using System;
using System.Net.Sockets;

namespace NetConnect
{
    public class NetSession
    {
        protected int _id;
        protected Socket _client;

        protected SessionHost _host;

        protected bool _Closed;

        /// <summary>
        /// Size of each socket read; frames longer than this arrive over several reads and are
        /// stitched together in packetBuffer.
        /// </summary>
        public static int DefaultBufferSize = 1024;

        /// <summary>
        /// Most bytes a session buffers while a frame is incomplete; beyond it the peer is cut off.
        /// </summary>
        public static int MaxPacketSize = 1024 * 1024;

        protected byte[] receiveBuffer;
        /// <summary>
        /// While a frame is handed to ValidatePacket, packetBuffer starts with that frame, _type is
        /// its type, bodyOffset is where its body begins and packetLength is the body's length;
        /// _recvSize counts the buffered bytes.
        /// </summary>
        public byte[] packetBuffer;
        public int _recvSize;
        public int packetLength;
        public int _type;
        public int bodyOffset;

        public NetSession(SessionHost host, Socket client)
        {
            _client = client;
            _host = host;
            _Closed = false;
            // The id is the socket handle cast to int.
            _id = (int)_client.Handle;

            receiveBuffer = new byte[DefaultBufferSize];
            packetBuffer = null;
            _recvSize = 0;
            packetLength = -1;
            _type = -1;
            bodyOffset = 0;
        }

        /// <summary>
        /// 会话序号
        /// </summary>
        public int SessionID
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// 宿主服务
        /// </summary>
        public SessionHost Host
        {
            get
            {
                return _host;
            }
        }

        /// <summary>
        /// 会话对应套接字
        /// </summary>
        public Socket Client
        {
            get
            {
                return _client;
            }
        }

        /// <summary>        
        /// 判断会话是否关闭中  
        /// </summary>        
        public bool IsClosed
        {
            get
            {
                return _Closed;
            }
        }

        /// <summary>
        /// 关闭这个连接会话
        /// </summary>        
        public virtual void Close()
        {
             // Repeated calls do nothing, and clearing _client also stops ReceiveData and Send
             // from touching the socket.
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
            return string.Format("Session:{0},IP:{1}", _id, _client.RemoteEndPoint);
        }

        /// <summary>
        /// 启动侦听会话数据
        /// </summary>
        public void BeginRead ()
        {
            //开始侦听数据
            _client.BeginReceive(receiveBuffer, 0, DefaultBufferSize, 0, new AsyncCallback(ReceiveData), this);
        }

        protected virtual void ReceiveData(IAsyncResult iar)
        {
            // A completion that arrives after Close is ignored, and no new receive is started.
            if (_Closed || _client == null)
                return;

            int recv_len = 0;
            try
            {
                // Any failure here leaves recv_len at 0, which is treated like the peer closing.
                recv_len = _client.EndReceive(iar); //异步接收完成
            }
            catch (Exception)
            {
            }

            if (recv_len <= 0)//空数据或已经关闭，表示客户端关闭
            {
                _host.OnSessionClosed(this);
                return;
            }

            try
            {
                // Bytes are appended by copying into a fresh array each time, so packetBuffer
                // always holds exactly _recvSize bytes.
                if (packetBuffer == null)
                {
                    packetBuffer = new byte[recv_len];
                    Array.Copy(receiveBuffer, 0, packetBuffer, 0, recv_len);
                    _recvSize = recv_len;
                }
                else
                {
                    byte[] buf = new byte[_recvSize + recv_len];

                    packetBuffer.CopyTo(buf, 0);
                    Array.Copy(receiveBuffer, 0, buf, _recvSize, recv_len);
                    packetBuffer = buf;

                    _recvSize += recv_len;
                }
                if (_recvSize > MaxPacketSize)
                {
                    _host.OnSessionClosed(this);
                    return;
                }

                //格式 类型(两位数字)  数据长度)  数据

                if (_recvSize >= 5)
                {
                    // Five bytes is the shortest possible header: two type digits, a separator,
                    // one length digit and ')'. For example, "01)12)" followed by 12 body bytes
                    // puts the closing ')' at index 5, so bodyOffset is 6 and the frame is 18
                    // bytes.
                    string aux = _host.DecodeBytes(packetBuffer, 0, 2);
                    // _type is filled straight from the first two decoded bytes; with the base
                    // SessionHost, DecodeBytes returns an empty string, so this test fails.
                    if (int.TryParse(aux, out _type))
                    {
                        bool flag = false;
                        int i;
                        // The scan starts at index 3, skipping the separator at index 2. Only the
                        // first ')' is tried, and if its digits don't parse, the header counts as
                        // not yet found.
                        for (i = 3; i < _recvSize; ++i )
                        {
                            if (packetBuffer[i] == (byte)')')
                            {
                                aux = _host.DecodeBytes(packetBuffer, 3, i - 3);
                                // The upper bound keeps bodyOffset + packetLength within int
                                // range.
                                if (int.TryParse(aux, out packetLength) &&
                                    packetLength >= 0 && packetLength <= int.MaxValue - (i + 1))
                                {
                                    flag = true;
                                    break;
                                }
                                else
                                {
                                    //说明数据不全，等下次接收命令
                                    break;
                                }
                            }
                        }

                        if (flag)
                        {
                            bodyOffset = i + 1;
                            int packageSize = bodyOffset + packetLength;  //包长
                            // A frame still missing body bytes is left in the buffer for the next
                            // receive.
                            if (packageSize <= _recvSize)
                            {
                                do
                                {
                                    // When ValidatePacket returns false, all buffered data is
                                    // dropped and the session is closed.
                                    bool ret = _host.ValidatePacket(this);

                                    if (!ret)
                                    {
                                        _recvSize = 0;
                                        bodyOffset = 0;
                                        packetLength = -1;
                                        _type = -1;
                                        packetBuffer = null;

                                        _host.OnSessionClosed(this);
                                        return;
                                    }

                                    _recvSize -= packageSize;
                                    // Leftover bytes belong to the next frame; they are moved to
                                    // the front of a new buffer, and its header is parsed the same
                                    // way.
                                    if (_recvSize > 0)
                                    {
                                        //说明没有取完
                                        if (_type == 1 || _type == 3 |_type==21 ||_type==98 ||_type==96)
                                        {
                                            //说明单条包异常,这里应是不可能的
                                            _recvSize = 0;
                                            // For these types, leftover bytes are discarded
                                            // instead of parsed.
                                            packetBuffer = null;
                                            break;
                                        }

                                        byte[] buff = new byte[_recvSize];
                                        Array.Copy(packetBuffer, packageSize, buff, 0, _recvSize);
                                        packetBuffer = buff;

                                        // Fewer than five bytes cannot hold a header, so they wait
                                        // for more data.
                                        if (_recvSize < 5)
                                        {
                                            //说明剩余的包不足5个字节
                                            break;
                                        }

                                        flag = false;
                                        aux = _host.DecodeBytes(packetBuffer, 0, 2);
                                        if (int.TryParse(aux, out _type))
                                        {
                                            for (i = 3; i < _recvSize; ++i)
                                            {
                                                if ((char)packetBuffer[i] == ')')
                                                {
                                                    aux = _host.DecodeBytes(packetBuffer, 3, i - 3);
                                                    if (int.TryParse(aux, out packetLength) &&
                                                        packetLength >= 0 && packetLength <= int.MaxValue - (i + 1))
                                                    {
                                                        bodyOffset = i + 1;
                                                        packageSize = bodyOffset + packetLength;  //包长
                                                        flag = true;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        //说明数据不全，等下次接收命令
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (flag)
                                        {
                                            // continue jumps to the while test, so the next frame
                                            // is delivered only if it is already complete;
                                            // otherwise its bytes stay buffered.
                                            continue;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                                    // The buffer was consumed exactly, so it is released.
                                    _recvSize = 0;
                                    packetLength = -1;
                                    packetBuffer = null;
                                    break;
                                }
                                while (packageSize <= _recvSize);

                                // The header fields are reset after the loop, and any partial
                                // frame left in packetBuffer is parsed again from its start on the
                                // next receive.
                                bodyOffset = 0;
                                packetLength = -1;
                                _type = -1;
                            }
                        }
                        else if (_recvSize >= 20)// 缓冲区满，且没任何收获，要求清空
                        {
                            // No usable header was found within 20 buffered bytes, so the data is
                            // dropped to resync with the stream. Shorter buffers are kept in case
                            // the header is still arriving.
                            _recvSize = 0;
                            bodyOffset = 0;
                            packetLength = -1;
                            _type = -1;
                            packetBuffer = null;
                        }
                    }
                    else
                    {
                        // A type that doesn't parse as a number discards everything buffered.
                        _recvSize = 0;
                        bodyOffset = 0;
                        packetLength = -1;
                        _type = -1;
                        packetBuffer = null;
                    }
                }

                // Re-arming only after parsing keeps one receive pending at a time, which is why
                // the shared receiveBuffer can be reused.
                if (!_Closed && _client != null)
                {
                    //继续接收
                    _client.BeginReceive(receiveBuffer, 0, DefaultBufferSize, 0, new AsyncCallback(ReceiveData), this);
                }
            }
            catch (System.IO.IOException ex)
            {
                // Every exception path closes the session; the 10054 connection-reset code is
                // handled the same as other socket errors.
                if (ex.InnerException is SocketException)
                {
                    SocketException sex = ex.InnerException as SocketException;
                    if (sex.ErrorCode == 10054)
                    {
                        _host.OnSessionClosed(this);
                    }
                    else
                    {
                        _host.OnSessionClosed(this);
                    }
                }
                else
                {
                    _host.OnSessionClosed(this);
                }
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
        /// Sends the whole array synchronously. On a closed session nothing is sent, and any
        /// failure closes the session through the host.
        /// </summary>
        public void Send(byte[] data)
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
                    SocketException sex = ex.InnerException as SocketException;
                    if (sex.ErrorCode == 10054)
                    {
                        _host.OnSessionClosed(this);
                    }
                    else
                    {
                        _host.OnSessionClosed(this);
                    }
                }
                else
                {
                    _host.OnSessionClosed(this);
                }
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
