/*
 * Shared helper of the tests that run the whole program. It hosts the game-server stand-in (the
 * scenario the test gives, by default stubs/GameServer/default.scenario) and the assistant-server
 * stand-in in-process, and starts the program through Program's own application context (MainForm,
 * InitGame(launch address) unless the test starts it without one, the saved window rectangle,
 * Show()) on an STA thread with a message loop. Modal dialogs the program opens are noted (message
 * boxes with their text) and cancelled (confirmed while the harness closes the window), unless the
 * test's Answer handles them, so nothing waits for a user. Each harness logs in under a login
 * name of its own, so the account's settings file (%TEMP%\king) is its own; Close/Dispose close the
 * window as a user would; Dispose removes what the run wrote. The tests read the stand-in's requests
 * (Sent) and the assist panel's log box (LogBox) through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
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
        /// <summary>Called on the UI thread for each open modal dialog; true: the test handles it (or leaves it open).</summary>
        public Func<Form, bool> Answer;
        public string LaunchAddress { get; private set; }

        readonly StringWriter m_AssistText = new StringWriter();
        readonly TextWriter m_AssistLog;
        readonly Thread m_Ui;
        readonly ManualResetEvent m_Shown = new ManualResetEvent(false);
        volatile bool m_Closing;
        bool m_CloseSent;
        readonly bool m_Launch;

        /// <summary>Starts the stand-ins and the program; scenarioText null: the default scenario;
        /// launch false: started without the launch address (the login dialog, then the browser);
        /// settingXml: the account's settings file as an earlier run saved it.</summary>
        public ProgramHarness(string scenarioText = null, bool launch = true, Func<Form, bool> answer = null, string settingXml = null)
        {
            Answer = answer;
            m_Launch = launch;
            DeleteWrittenFiles();
            if (settingXml != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SettingFile));
                File.WriteAllText(SettingFile, settingXml, Encoding.UTF8);
            }
            m_AssistLog = TextWriter.Synchronized(m_AssistText);
            scenarioText = Regex.Replace(scenarioText ?? Scenario(), @"var loginName=.*", "var loginName=" + LoginName);
            Server = new GameServer(scenarioText, 0, 0, Path.Combine(s_BaseDir, "GameData"), null);
            Server.Start();
            Assist = StartAssist();
            LaunchAddress = "http://127.0.0.1:" + Server.Port + "/game?logincode=" + LoginName;
            m_Ui = new Thread(UiThread);
            m_Ui.SetApartmentState(ApartmentState.STA);
            m_Ui.IsBackground = true;   // a loop that failed to end keeps no test host alive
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
            // Mono's WindowsFormsSynchronizationContext posts every UI thread's async completions (the
            // code picture of PictureBox.LoadAsync) to one control of the first UI thread: this one's.
            Control marshal = new Control();
            marshal.CreateControl();
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, marshal);
            System.Windows.Forms.Timer dialogTimer = new System.Windows.Forms.Timer();
            dialogTimer.Interval = 100;
            dialogTimer.Tick += delegate { CloseDialogs(); };
            dialogTimer.Start();
            // Program.MyApplicationContext: new MainForm(), InitGame(args[0]), the saved rectangle, Show().
            ApplicationContext context = (ApplicationContext)Activator.CreateInstance(
                typeof(MainForm).Assembly.GetType("KingAssist.Program+MyApplicationContext"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { m_Launch ? new string[] { LaunchAddress } : new string[0] }, null);
            foreach (Form f in Application.OpenForms)
            {
                Form = Form ?? f as MainForm;
            }
            m_Shown.Set();
            // The window is the loop's main form: under Mono, a later UI thread's ExitThread (MainForm
            // calls it on closing) posts its quit to the first UI thread's hidden window.
            context.MainForm = Form;
            Application.Run(context);
            dialogTimer.Dispose();
        }

        void CloseDialogs()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                forms.Add(f);
            }
            bool modal = false;
            foreach (Form f in forms)
            {
                // A dialog of the start (the login dialog, a verification code) opens before Show returns.
                if (Form == null && f is MainForm && f.Visible)
                {
                    Form = (MainForm)f;
                    m_Shown.Set();
                }
                modal |= f != Form && f.Modal;
                if (f != Form && f.Modal && (m_Closing || Answer == null || !Answer(f)))
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    lock (Dialogs)
                    {
                        Dialogs.Add(f.GetType().Name + ": " + f.Text + (text != null ? ": " + text.GetValue(f) : ""));
                    }
                    // A user closing the window confirms its questions; other dialogs are cancelled.
                    f.DialogResult = m_Closing ? DialogResult.Yes : DialogResult.Cancel;
                }
            }
            // Closing the window while one of its modal dialogs is open hangs Mono's UI thread: the
            // window is closed once no dialog is left (queued, so its own questions get answered here).
            if (m_Closing && !modal && !m_CloseSent && Form != null)
            {
                m_CloseSent = true;
                Form.BeginInvoke(new MethodInvoker(Form.Close));
            }
        }

        /// <summary>The account's settings file (platform_server_login.xml in %TEMP%\king).</summary>
        public string SettingFile
        {
            get { return Path.Combine(Path.Combine(Path.GetTempPath(), "king"), "本机测试_1_" + LoginName + ".xml"); }
        }

        public GameClient Client
        {
            get { return Form.m_AssistPage.User; }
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
        public bool WaitUntil(Func<bool> condition, int timeoutMs = 60000)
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

        /// <summary>The stand-in's log lines of this action ("action body").</summary>
        public string[] Sent(string action)
        {
            return Array.FindAll(Requests, r => r == action || r.StartsWith(action + " "));
        }

        /// <summary>Waits until the game-server stand-in has received this action.</summary>
        public bool WaitForRequest(string action, int timeoutMs = 60000)
        {
            return WaitUntil(() => Sent(action).Length > 0, timeoutMs);
        }

        /// <summary>The assist panel's log box, as the user reads it.</summary>
        public string LogBox
        {
            get { return Ui(() => Form.m_AssistPage.Controls.Find("m_rchMessage", true)[0].Text); }
        }

        /// <summary>Waits until the log box shows the text.</summary>
        public bool WaitForLog(string text, int timeoutMs = 60000)
        {
            return WaitUntil(() => LogBox.Contains(text), timeoutMs);
        }

        /// <summary>Runs f on the UI thread and returns its result.</summary>
        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        /// <summary>Closes the window as a user would; true when the program's message loop has ended.</summary>
        public bool Close()
        {
            m_Closing = true;
            return m_Ui.Join(60000);
        }

        /// <summary>Closes the window as a user would, then stops the stand-ins and removes the run's files.</summary>
        public void Dispose()
        {
            Close();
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
