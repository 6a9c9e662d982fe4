/*
 * A session variant whose frames of type 2 or 77 carry two length fields: type, separator, first
 * length, ')', second length, ')', then a body whose size is their sum. Other types are framed as
 * in NetSession. When the buffered data is not yet a whole frame, it calls RaiseSessionOpened on
 * the host as a CustomTcpCli. Only the re-arming of the receive is wrapped in exception handling.
 */
using System;
using System.Net.Sockets;

namespace NetConnect
{
    public class LegacyNetSession : NetSession
    {
        public LegacyNetSession(SessionHost host, Socket client)
            : base(host, client)
        {

        }

        protected override void ReceiveData(IAsyncResult iar)
        {
            // A completion after Close is dropped without re-arming.
            if (_Closed || _client == null)
                return;

            int recv_len = 0;
            try
            {
                // A failed EndReceive leaves recv_len at 0 and is handled as the peer closing.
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

            {
                // The new bytes are appended to packetBuffer through a fresh copy, keeping its
                // length equal to _recvSize.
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
                    // With at least five bytes, the first two decode to the type. The decoding and
                    // parsing below run outside a try, so an exception there propagates out of the
                    // callback.
                    string aux = _host.DecodeBytes(packetBuffer, 0, 2);
                    if (int.TryParse(aux, out _type))
                    {
                        bool flag = false;
                        // i ends at the ')' that closes the last length field, so bodyOffset below
                        // is i + 1.
                        int i;
                        if (_type == 2 || _type == 77)
                        {
                            //类型2和77的数据格式是 类型)+第一个长度)+第二个长度)+数据
                            int _flag = 0;
                            // _flag holds the index where the second length starts once the first
                            // ')' has been read; 0 means the first length is still being looked
                            // for.
                            int tempLength = -1;
                            int tempLength2 = -1;
                            for (i = 3; i < _recvSize; ++i)
                            {
                                if (packetBuffer[i] == (byte)')')
                                {
                                    if (_flag == 0)
                                    {
                                        // For example, "02)10)5)" followed by 15 body bytes: the
                                        // first length 10 ends at index 5, so _flag is 6, and the
                                        // second length 5 ends at index 7. That gives a bodyOffset
                                        // of 8, a packetLength of 15 and a 23-byte frame.
                                        aux = _host.DecodeBytes(packetBuffer, 3, i - 3);
                                        if (int.TryParse(aux, out tempLength) && tempLength >= 0)
                                        {
                                            flag = false;
                                            // continue moves the scan past the first ')' so that
                                            // the next ')' ends the second length.
                                            _flag = i + 1;
                                            continue;
                                        }
                                        else
                                        {
                                            //说明数据不全，等下次接收命令
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        aux = _host.DecodeBytes(packetBuffer, _flag, i - _flag);
                                        if (int.TryParse(aux, out tempLength2) && tempLength2 >= 0)
                                        {
                                            flag = true;
                                            break;
                                        }
                                        else
                                        {
                                            tempLength2 = -1;
                                            //说明数据不全，等下次接收命令
                                            break;
                                        }
                                    }
                                }
                            }

                            // Both lengths must be found, and the bound keeps bodyOffset plus
                            // their sum inside int range.
                            if (tempLength >= 0 && tempLength2 >= 0 &&
                                tempLength2 <= int.MaxValue - (i + 1) - tempLength)
                            {
                                flag = true;
                                // packetLength is the combined body size; the two parts are not
                                // kept separately, so ValidatePacket sees one body.
                                packetLength = tempLength + tempLength2;
                            }
                        }
                        else
                        {
                            // For single-length types, the first ')' from index 3 ends the length,
                            // and digits that don't parse stop the scan.
                            for (i = 3; i < _recvSize; ++i)
                            {
                                if (packetBuffer[i] == (byte)')')
                                {
                                    aux = _host.DecodeBytes(packetBuffer, 3, i - 3);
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
                        }

                        if (flag)
                        {
                            bodyOffset = i + 1;
                            int packageSize = bodyOffset + packetLength;  //包长

                            // A frame that is not yet complete stays buffered, and the else branch
                            // notifies the host.
                            if (packageSize <= _recvSize)
                            {
                                do
                                {
                                    // A rejected frame drops all buffered data and closes the
                                    // session.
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

                                    // Subtracting packageSize leaves the number of bytes that
                                    // follow the delivered frame.
                                    _recvSize -= packageSize;
                                    if (_recvSize > 0)
                                    {
                                        // Unlike NetSession, leftover bytes are kept for every
                                        // type and moved to the front of a new buffer.
                                        byte[] buff = new byte[_recvSize];
                                        Array.Copy(packetBuffer, packageSize, buff, 0, _recvSize);
                                        packetBuffer = buff;

                                        // Under five bytes no header fits, so the rest waits for
                                        // the next receive.
                                        if (_recvSize < 5)
                                        {
                                            //说明剩余的包不足5个字节
                                            break;
                                        }

                                        flag = false;
                                        aux = _host.DecodeBytes(packetBuffer, 0, 2);
                                        if (int.TryParse(aux, out _type))
                                        {
                                            // Frames after the first in one buffer are read with
                                            // the same framing as the first, chosen by their type.
                                            if (_type == 2 || _type == 77)
                                            {
                                                int start2 = 0;
                                                int len1 = -1;
                                                int len2 = -1;
                                                for (i = 3; i < _recvSize; ++i)
                                                {
                                                    if (packetBuffer[i] == (byte)')')
                                                    {
                                                        if (start2 == 0)
                                                        {
                                                            aux = _host.DecodeBytes(packetBuffer, 3, i - 3);
                                                            if (!int.TryParse(aux, out len1) || len1 < 0)
                                                            {
                                                                len1 = -1;
                                                                break;
                                                            }
                                                            start2 = i + 1;
                                                        }
                                                        else
                                                        {
                                                            aux = _host.DecodeBytes(packetBuffer, start2, i - start2);
                                                            if (!int.TryParse(aux, out len2) || len2 < 0)
                                                            {
                                                                len2 = -1;
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (len1 >= 0 && len2 >= 0 &&
                                                    len2 <= int.MaxValue - (i + 1) - len1)
                                                {
                                                    packetLength = len1 + len2;
                                                    bodyOffset = i + 1;
                                                    packageSize = bodyOffset + packetLength;  //包长
                                                    flag = true;
                                                }
                                            }
                                            else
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
                                            // continue goes to the while test, so a following
                                            // frame is delivered only once it is complete.
                                            continue;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                                    // The buffer was used up exactly and is released.
                                    _recvSize = 0;
                                    packetLength = -1;
                                    packetBuffer = null;
                                    break;
                                }
                                while (packageSize <= _recvSize);

                                // Header state is reset, and a partial frame left in packetBuffer
                                // is parsed again from its start when more bytes arrive.
                                bodyOffset = 0;
                                packetLength = -1;
                                _type = -1;
                            }
                            else
                            {
                                // The header is complete but the body has not fully arrived, and
                                // the host is notified before the next read.
                                CustomTcpCli bs = (_host as CustomTcpCli);
                                bs.RaiseSessionOpened();
                            }
                        }
                        else
                        {
                            if (_recvSize >= 20)
                            {
                                // No header was found within 20 bytes, so the buffer is dropped to
                                // resync with the stream.
                                _recvSize = 0;
                                bodyOffset = 0;
                                packetLength = -1;
                                _type = -1;
                                packetBuffer = null;
                            }
                            else
                            {
                                // Fewer than 20 bytes without a full header are kept, and the host
                                // is notified the same way.
                                CustomTcpCli bs = (_host as CustomTcpCli);
                                bs.RaiseSessionOpened();
                            }
                        }
                    }
                    else// 类型不对
                    {
                        // A non-numeric type discards everything buffered.
                        _recvSize = 0;
                        bodyOffset = 0;
                        packetLength = -1;
                        _type = -1;
                        packetBuffer = null;
                    }
                }
            }

            try
            {
                // Re-arming after parsing keeps a single receive pending, so receiveBuffer is
                // never written by two reads at once.
                if (!_Closed && _client != null)
                {
                    //继续接收
                    _client.BeginReceive(receiveBuffer, 0, DefaultBufferSize, 0, new AsyncCallback(ReceiveData), this);
                }
            }
            catch (System.IO.IOException ex)
            {
                // Each failure to re-arm closes the session, with 10054 treated like any other
                // socket error.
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
