/*
 * Keeps the account's log. Every line gets a time stamp and a level (important, tips, normal), is
 * appended to the account's log file once InitLog has opened it, and is kept in a short list of
 * recent lines. After each change the attached pages receive the recent lines as one RTF text,
 * coloured by level, from whatever thread logged them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace KingAssist.FrameWork
{
    public class Logger
    {
        public delegate void UpdateLogEventHandler(string sText);

        private event UpdateLogEventHandler m_UpdateLogEvent;

        /// <summary>
        /// 界面上最多保留的行数
        /// </summary>
        private const int MaxLines = 300;

        private List<KeyValuePair<int, string>> m_Lines = new List<KeyValuePair<int, string>>();
        private StreamWriter m_LogFile;

        public void AttachUpdateLogEvent(UpdateLogEventHandler handler)
        {
            m_UpdateLogEvent += handler;
        }

        public void DetachUpdateLogEvent(UpdateLogEventHandler handler)
        {
            m_UpdateLogEvent -= handler;
        }

        /// <summary>
        /// 打开该账号的日志文件: %TEMP%\king\log\{server}_{login}_{yyyyMMdd}.log
        /// </summary>
        public void InitLog(string loginName, string server)
        {
            lock (m_Lines)
            {
                StopLogFile();
                try
                {
                    string dir = Path.Combine(Path.Combine(Path.GetTempPath(), "king"), "log");
                    Directory.CreateDirectory(dir);
                    string name = string.Format("{0}_{1}_{2}.log", server, loginName, DateTime.Now.ToString("yyyyMMdd"));
                    foreach (char c in Path.GetInvalidFileNameChars())
                    {
                        name = name.Replace(c, '_');
                    }
                    m_LogFile = new StreamWriter(Path.Combine(dir, name), true, Encoding.UTF8);
                    m_LogFile.AutoFlush = true;
                }
                catch (Exception)
                {
                    m_LogFile = null;
                }
            }
        }

        public void StopLogFile()
        {
            lock (m_Lines)
            {
                if (m_LogFile != null)
                {
                    m_LogFile.Close();
                    m_LogFile = null;
                }
            }
        }

        public void ClearLog()
        {
            lock (m_Lines)
            {
                m_Lines.Clear();
            }
            NotifyPages();
        }

        public void LogImportant(string log)
        {
            AddLine(2, log);
        }

        public void LogTips(string log)
        {
            AddLine(3, log);
        }

        public void LogNormal(string log)
        {
            AddLine(1, log);
        }

        private void AddLine(int level, string log)
        {
            string line = DateTime.Now.ToString("HH:mm:ss") + " " + log;
            lock (m_Lines)
            {
                m_Lines.Add(new KeyValuePair<int, string>(level, line));
                if (m_Lines.Count > MaxLines)
                {
                    m_Lines.RemoveAt(0);
                }
                if (m_LogFile != null)
                {
                    try
                    {
                        m_LogFile.WriteLine(line);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            NotifyPages();
        }

        private void NotifyPages()
        {
            UpdateLogEventHandler handler = m_UpdateLogEvent;
            if (handler == null)
            {
                return;
            }
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\colortbl;\red0\green0\blue0;\red255\green0\blue0;\red0\green0\blue255;}");
            lock (m_Lines)
            {
                foreach (KeyValuePair<int, string> line in m_Lines)
                {
                    rtf.Append(@"\cf").Append(line.Key).Append(' ');
                    foreach (char c in line.Value)
                    {
                        if (c == '\\' || c == '{' || c == '}')
                        {
                            rtf.Append('\\').Append(c);
                        }
                        else if (c > 127)
                        {
                            rtf.Append(@"\u").Append((short)c).Append('?');
                        }
                        else if (c != '\r' && c != '\n')
                        {
                            rtf.Append(c);
                        }
                    }
                    rtf.Append(@"\par ");
                }
            }
            rtf.Append('}');
            handler(rtf.ToString());
        }
    }
}
