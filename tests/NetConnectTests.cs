/*
 * LegacyNetSession framing over a loopback socket: CustomTcpCli connects to a listener of the
 * test, the test writes raw bytes, and each frame the session cuts out is recorded.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NetConnect;
using Xunit;

namespace KingAssist.Tests
{
    public class NetConnectTests : IDisposable
    {
        readonly TcpListener m_Listener;
        readonly Socket m_Peer;
        readonly CustomTcpCli m_Client = new CustomTcpCli();
        readonly List<string> m_Frames = new List<string>();

        public NetConnectTests()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, 0);
            m_Listener.Start();
            m_Client.RecvData += delegate (NetSession s)
            {
                lock (m_Frames)
                {
                    m_Frames.Add(s._type + "|" + Encoding.UTF8.GetString(s.packetBuffer, s.bodyOffset, s.packetLength));
                    Monitor.PulseAll(m_Frames);
                }
                return true;
            };
            m_Client.Connect("127.0.0.1", ((IPEndPoint)m_Listener.LocalEndpoint).Port);
            m_Peer = m_Listener.AcceptSocket();
        }

        public void Dispose()
        {
            m_Peer.Close();
            m_Listener.Stop();
        }

        void Write(string text)
        {
            m_Peer.Send(Encoding.UTF8.GetBytes(text));
            Thread.Sleep(150);
        }

        List<string> Frames(int count)
        {
            lock (m_Frames)
            {
                DateTime end = DateTime.Now.AddSeconds(5);
                while (m_Frames.Count < count && DateTime.Now < end)
                {
                    Monitor.Wait(m_Frames, 100);
                }
                return new List<string>(m_Frames);
            }
        }

        [Fact]
        public void FrameInTwoReadsIsJoined()
        {
            Write("63)1");
            Write("0)abcde");
            Assert.Empty(Frames(0));
            Write("fghij");
            Assert.Equal(new[] { "63|abcdefghij" }, Frames(1));
        }

        [Fact]
        public void TwoFramesInOneReadAreSplit()
        {
            Write("63)4)Same08)3)1)5");
            Assert.Equal(new[] { "63|Same", "8|1)5" }, Frames(2));
        }

        [Fact]
        public void TypesTwoAndSeventySevenCarryTwoLengths()
        {
            Write("02)3)2)abcde");
            Write("77)1)1)xy");
            // the second length still on its way, and a two-length frame after another in one read
            Write("02)3)");
            Write("2)abcde63)2)ok02)1)1)xy");
            Assert.Equal(new[] { "2|abcde", "77|xy", "2|abcde", "63|ok", "2|xy" }, Frames(5));
        }

        [Fact]
        public void TooShortBufferWaitsForMore()
        {
            Write("07)");
            Assert.Empty(Frames(0));
            Write("2)ok");
            Assert.Equal(new[] { "7|ok" }, Frames(1));

            // but not past the largest frame: a peer that goes on sending is cut off
            Write("63)2000000000)");
            m_Peer.Send(new byte[NetSession.MaxPacketSize]);
            DateTime end = DateTime.Now.AddSeconds(10);
            while (m_Client.IsConnected && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            Assert.False(m_Client.IsConnected);
        }
    }
}
