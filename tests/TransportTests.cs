/*
 * The game link (ResponseHandlers) against the game-server stand-in hosted in the test: the launch
 * hand-off, a request whose reply reaches the host before Send returns, a push reaching the host
 * under its name, and a dropped push connection reported to the host.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KingAssist.FrameWork;
using KingAssist.Stubs;
using Xunit;

namespace KingAssist.Tests
{
    public class TransportTests : IDisposable
    {
        class Host : ActionHost
        {
            public int Inits;
            public readonly List<string> Results = new List<string>();
            public readonly ManualResetEvent Dropped = new ManualResetEvent(false);

            public override void OnInit() { Inits++; }
            public override void OnActionResult(string action, string json) { lock (Results) Results.Add(action + " " + json); }
            public override void ServerDisConnected() { Dropped.Set(); }
        }

        const string Scenario =
            "movie http://{host}:{port}/res/Main.swf\n" +
            "var gateway=http://{host}:{port}/gateway\n" +
            "var server=s1.kingstub.local\n" +
            "var serverTitle=一区 桃园\n" +
            "> Hero.getFeastInfo\n" +
            "{\"leftTimes\":2}\n" +
            "> Campaign.fightNext\n" +
            "{}\n" +
            "push SCWarReport {\"status\":{\"state\":\"PASS\"}}\n";

        readonly GameServer m_Server = new GameServer(Scenario, 0, 0, null, null);
        readonly Host m_Host = new Host();
        readonly ResponseHandlers m_Link;

        public TransportTests()
        {
            m_Server.Start();
            m_Link = new ResponseHandlers(m_Host);
            string launch = "http://127.0.0.1:" + m_Server.Port + "/game?logincode=abc";
            m_Link.QQWebLoginGame(string.Empty, launch, launch, string.Empty);
        }

        public void Dispose()
        {
            m_Link.Exit();
            m_Server.Stop();
        }

        void ConnectAndBind()
        {
            m_Link.ConnectTCP("127.0.0.1", new int[] { m_Server.PushPort });
            m_Link.SendSessionData("{\"session\":\"S1\"}");
            for (int i = 0; i < 50 && !m_Server.Requests.Contains("push-in {\"session\":\"S1\"}"); i++)
            {
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void LaunchHandOffThenSendHandsTheReplyToTheHostBeforeReturningIt()
        {
            Assert.Equal(1, m_Host.Inits);
            Assert.Equal("abc", m_Link.LoginCode);
            Assert.Equal("s1.kingstub.local", m_Link.Server);
            Assert.Equal("一区 桃园", m_Link.ServerTitle);

            RequestMessage req = new RequestMessage();
            req.Action = "Hero.getFeastInfo";
            req.AppendParam("type", 1);
            string reply = m_Link.Send(req);

            Assert.Equal("{\"leftTimes\":2}", reply);
            Assert.Equal(new[] { "Hero.getFeastInfo {\"leftTimes\":2}" }, m_Host.Results);
            Assert.Contains("Hero.getFeastInfo {\"type\":1}", m_Server.Requests);
        }

        [Fact]
        public void APushReachesTheHostUnderItsName()
        {
            ConnectAndBind();
            RequestMessage req = new RequestMessage();
            req.Action = "Campaign.fightNext";
            m_Link.Send(req);

            string push = "SCWarReport {\"_type\":\"SCWarReport\",\"status\":{\"state\":\"PASS\"}}";
            for (int i = 0; i < 50 && !m_Host.Results.Contains(push); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains(push, m_Host.Results);
        }

        [Fact]
        public void ADroppedPushConnectionCallsServerDisConnected()
        {
            ConnectAndBind();
            m_Server.Stop();
            Assert.True(m_Host.Dropped.WaitOne(5000));
        }
    }
}
