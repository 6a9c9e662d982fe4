/*
 * Shared helper of the tests that run the whole program. It hosts the game-server stand-in (the
 * scenario the test gives, by default stubs/GameServer/default.scenario) and the assistant-server
 * stand-in in-process, and starts the program's own MainForm and GameClient on them as Program
 * does (new MainForm(), InitGame(launch address), Show()) on an STA thread with a message loop.
 * Modal dialogs the program opens are noted and cancelled (confirmed while the harness closes the
 * window), so nothing waits for a user. Each harness logs in under a login name of its own, so the
 * account's settings file (%TEMP%\king) is its own; Dispose closes the window as a user would and
 * removes what the run wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using KingAssist.Stubs;

namespace KingAssist.Tests
{
    sealed class ProgramHarness : IDisposable
    {
        static readonly string s_BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>The stand-in's default scenario with each (old, new) pair of texts replaced.</summary>
        public static string Scenario(params string[] oldNewPairs)
        {
            string text = File.ReadAllText(Path.Combine(s_BaseDir, "default.scenario"), Encoding.UTF8);
            for (int i = 0; i + 1 < oldNewPairs.Length; i += 2)
            {
                text = text.Replace(oldNewPairs[i], oldNewPairs[i + 1]);
            }
            return text;
        }

        public readonly string LoginName = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly GameServer Server;
        public readonly AssistServer.Server Assist;
        /// <summary>Type name and caption of each modal dialog the harness closed.</summary>
        public readonly List<string> Dialogs = new List<string>();
        public MainForm Form { get; private set; }
        public string LaunchAddress { get; private set; }

        readonly StringWriter m_AssistText = new StringWriter();
        readonly TextWriter m_AssistLog;
        readonly Thread m_Ui;
        readonly ManualResetEvent m_Shown = new ManualResetEvent(false);
        volatile bool m_Closing;

        /// <summary>Starts the stand-ins and the program; scenarioText null: the default scenario.</summary>
        public ProgramHarness(string scenarioText = null)
        {
            DeleteWrittenFiles();
            m_AssistLog = TextWriter.Synchronized(m_AssistText);
            scenarioText = Regex.Replace(scenarioText ?? Scenario(), @"var loginName=.*", "var loginName=" + LoginName);
            Server = new GameServer(scenarioText, 0, 0, Path.Combine(s_BaseDir, "GameData"), null);
            Server.Start();
            Assist = StartAssist();
            LaunchAddress = "http://127.0.0.1:" + Server.Port + "/game?logincode=" + LoginName;
            m_Ui = new Thread(UiThread);
            m_Ui.SetApartmentState(ApartmentState.STA);
            m_Ui.Start();
            m_Shown.WaitOne(30000);
        }

        // The assistant stand-in's ports are fixed (8099, 4099): a loopback address of its own keeps
        // it apart from one started by hand or by another test run.
        AssistServer.Server StartAssist()
        {
            Random rand = new Random();
            for (int i = 0; ; i++)
            {
                string address = string.Format("127.{0}.{1}.{2}", rand.Next(1, 255), rand.Next(256), rand.Next(1, 255));
                AssistServer.Server assist = new AssistServer.Server(null);
                assist.Output = m_AssistLog;
                try
                {
                    assist.Start(address);
                }
                catch (SocketException)
                {
                    assist.Stop();
                    if (i < 20) continue;
                    throw;
                }
                NetConnect.GameServerClient.m_ServerIP = address;
                NetConnect.GameServerClient.listServer = new string[] { address };
                return assist;
            }
        }

        void UiThread()
        {
            Form = new MainForm();
            Form.InitGame(LaunchAddress);
            System.Windows.Forms.Timer dialogTimer = new System.Windows.Forms.Timer();
            dialogTimer.Interval = 100;
            dialogTimer.Tick += delegate { CloseDialogs(); };
            dialogTimer.Start();
            Form.Shown += delegate { m_Shown.Set(); };
            Form.Show();
            // The window is the loop's main form: under Mono, a later UI thread's ExitThread (MainForm
            // calls it on closing) posts its quit to the first UI thread's hidden window.
            Application.Run(new ApplicationContext(Form));
            dialogTimer.Dispose();
        }

        void CloseDialogs()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                forms.Add(f);
            }
            foreach (Form f in forms)
            {
                if (f != Form && f.Modal)
                {
                    lock (Dialogs)
                    {
                        Dialogs.Add(f.GetType().Name + ": " + f.Text);
                    }
                    // A user closing the window confirms its questions; other dialogs are cancelled.
                    f.DialogResult = m_Closing ? DialogResult.Yes : DialogResult.Cancel;
                }
            }
        }

        public GameClient Client
        {
            get { return Form.ert4609657.User; }
        }

        public PlayerState Player
        {
            get { return Client.Player; }
        }

        /// <summary>The game-server stand-in's log so far: "action body", "push-in line", "GET path".</summary>
        public string[] Requests
        {
            get { lock (Server.Requests) return Server.Requests.ToArray(); }
        }

        /// <summary>The assistant stand-in's log so far, one "[assist] type body" line per request.</summary>
        public string AssistLog
        {
            get { lock (m_AssistLog) return m_AssistText.ToString(); }
        }

        /// <summary>Polls until the condition holds; false after the timeout.</summary>
        public bool WaitUntil(Func<bool> condition, int timeoutMs = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>Waits until the game-server stand-in has received this action.</summary>
        public bool WaitForRequest(string action, int timeoutMs = 20000)
        {
            return WaitUntil(() => Array.Exists(Requests, r => r == action || r.StartsWith(action + " ")), timeoutMs);
        }

        /// <summary>Runs f on the UI thread and returns its result.</summary>
        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        /// <summary>Closes the window as a user would, then stops the stand-ins and removes the run's files.</summary>
        public void Dispose()
        {
            if (Form != null && m_Ui.IsAlive)
            {
                m_Closing = true;
                Form.BeginInvoke(new MethodInvoker(Form.Close));
                m_Ui.Join(20000);
            }
            Server.Stop();
            Assist.Stop();
            DeleteWrittenFiles();
        }

        // The account's settings and log (%TEMP%\king, named after the login name) and what the
        // program keeps beside its executable, which under the test host is the host's folder.
        void DeleteWrittenFiles()
        {
            string king = Path.Combine(Path.GetTempPath(), "king");
            if (Directory.Exists(king))
            {
                foreach (string f in Directory.GetFiles(king, "*" + LoginName + "*", SearchOption.AllDirectories))
                {
                    File.Delete(f);
                }
            }
            foreach (string name in new string[] { "Setting.xml", "bak_config_107480.cfg" })
            {
                string f = Path.Combine(Application.StartupPath, name);
                if (File.Exists(f))
                {
                    File.Delete(f);
                }
            }
        }
    }
}
