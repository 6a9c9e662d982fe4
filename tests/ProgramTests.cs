/*
 * The whole program as its users start it, against the stand-ins (ProgramHarness): the login and
 * data pull, a push folded into the player, the title, and the licence check on the assist panel
 * with the always-refusing assistant server (free below GameClient.FreeTrialLevel, closed at it).
 */
using System;
using Xunit;

namespace KingAssist.Tests
{
    public class ProgramTests
    {
        static readonly string[] LoginSequence =
        {
            "GET /game?logincode=", "GET /version.zip", "GET /res/config/config.cfg", "Login.serverInfo", "Login.login",
            "push-in {\"session\":\"S1\"}", "Properties.getProperties", "Hero.getPlayerHeroList", "System.ping",
            "Bag.getBagInfo", "Login.loginFinish", "BossWar.openInfo",
        };

        [Fact]
        public void LoginCompletesAndTheAssistPanelOpensBelowTheTrialLevel()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)), "assist panel enabled");

                int at = 0;
                foreach (string line in h.Requests)
                {
                    if (at < LoginSequence.Length && line.StartsWith(LoginSequence[at]))
                    {
                        at++;
                    }
                }
                Assert.True(at == LoginSequence.Length, "login sequence, missing " + (at < LoginSequence.Length ? LoginSequence[at] : ""));
                Assert.Contains("[assist] 08 本机测试_)" + h.LoginName + ")1)", h.AssistLog);
                Assert.Equal(45, h.Player.Resource.LEVEL);
                Assert.Equal(3, h.Player.DataManager.Heroes.Count);
                Assert.True(h.WaitUntil(() => h.Player.Resource.SILVER == 81000), "SCProp push folded in");
                Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.Text) == "刘玄德-一区 桃园--试用"), h.Ui(() => h.Form.Text));
                Assert.Empty(h.Dialogs);
            }
        }
    }
}
