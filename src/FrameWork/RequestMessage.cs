using System;
using System.Globalization;
using System.Linq;
using System.Text;

#if ARRAYLIST
#else
#endif

namespace KingAssist.FrameWork
{
	public class RequestMessage
	{
        private string m_Action;

        /// <summary>
        /// 动作
        /// </summary>
        public string Action
        {
            get { return m_Action; }
            set { m_Action = value; }
        }
        private string m_Session;

        /// <summary>
        /// SESSION
        /// </summary>
        public string Session
        {
            get { return m_Session; }
            set { m_Session = value; }
        }
        private string m_Body;

        /// <summary>
        /// 包体
        /// </summary>
        public string Body
        {
            get { return m_Body; }
            set { m_Body = value; }
        }

        /// <summary>
        /// 构造
        /// </summary>
		public RequestMessage()
		{
            m_Action = string.Empty;
            m_Session = string.Empty;
            m_Body = string.Empty;
		}

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="actionName"></param>
        /// <param name="Session"></param>
		public RequestMessage(string actionName, string Session)
		{
            m_Action = actionName;
            m_Session = Session;
            m_Body = string.Empty;
		}

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="request"></param>
		public RequestMessage(string request)
		{
            //解析ACTION
            int start = request.IndexOf("\"act\":\"");
            if ( start != -1 )
            {
                start+=7;
                int end = request.IndexOf("\"",start);
                this.m_Action = request.Substring(start,end-start);
            }

            //解析SESSION
            start = request.IndexOf("\"sid\":\"");
            if ( start != -1 )
            {
                start+=7;
                int end = request.IndexOf("\"",start);
                this.m_Session = request.Substring(start,end-start);
            }

            //解析BODY
            start = request.IndexOf("\"body\":\"");
            if ( start != -1 )
            {
                start += 8;
                int end = request.Length - 2;
                this.m_Body = request.Substring(start,end-start);
                this.m_Body = unescapeString(m_Body);
            }
		}

        /// <summary>
        /// 添加内容到body中
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="objData"></param>
		public void AppendParam(string strKey,object objData)
		{
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("\"{0}\":",strKey);
            if ( objData is string )
            {
                sb.AppendFormat("\"{0}\"",objData);
            }
            else if ( objData is int)
            {
                sb.Append(objData.ToString());
            }
            else
            {
                throw new Exception("AppendParam: Unsupported type!!!'");
            }

            if ( string.IsNullOrEmpty(m_Body) )
            {
                m_Body = "{" + sb.ToString();//开头
            }
            else
            {
                m_Body = m_Body + "," + sb.ToString();
            }
		}
        
        /// <summary>
        /// AppendParam under the name the shop, corps and team messages use.
        /// </summary>
        public void AppendField(string strKey, object objData)
        {
            AppendParam(strKey, objData);
        }

        // 添加body结束括号
        public void CloseBody()
        {
            if (!string.IsNullOrEmpty(m_Body))
            {
                if (!m_Body.EndsWith("}"))
                {
                    m_Body += "}"; //过程结束
                }
            }
        }

        private string unescapeString(string escapedValue)
        {
            StringBuilder sb = new StringBuilder();
            int valueLength = escapedValue.Length;
            int i = 0;
            bool needEscape = false;

            while (i < valueLength)
            {
                char c = escapedValue[i++];

                if (needEscape)
                {
                    needEscape = false;
                    if (c == '\"' || c == '\'')
                    {
                        sb.Append(c);
                    }
                    else if (c == '\\')
                    {
                        sb.Append("\\");
                    }
                    else if (c == 'b')
                    {
                        sb.Append("\b");
                    }
                    else if (c == 'f')
                    {
                        sb.Append("\f");
                    }
                    else if (c == 'n')
                    {
                        sb.Append("\n");
                    }
                    else if (c == 'r')
                    {
                        sb.Append("\r");
                    }
                    else if (c == 't')
                    {
                        sb.Append("\t");
                    }
                    else if (c == 'u')
                    {
                        string strSub = escapedValue.Substring(i, 4);
                        int intSub = 0;
                        int.TryParse(strSub, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out intSub);
                        sb.Append((char)(intSub));
                        i += 4;
                    }
                }
                else
                {
                    if (c == '\\')
                    {
                        needEscape = true;
                    }
                    else
                    {
                        sb.Append(c);
                    }
                }
            }
            return sb.ToString();
        }

        private string escapeString(string strValue)
        {
            StringBuilder sbReturn = new StringBuilder();

            int len = strValue.Length;

            int i = 0;
            while (i < len)
            {
                char chrCurrent = strValue[i++];

                switch (chrCurrent)
                {
                    case '\"':
                        sbReturn.Append("\\\"");
                        break;
                    case '\\':
                        sbReturn.Append("\\\\");
                        break;
                    case '\b':
                        sbReturn.Append("\\b");
                        break;
                    case '\f':
                        sbReturn.Append("\\f");
                        break;
                    case '\n':
                        sbReturn.Append("\\n");
                        break;
                    case '\r':
                        sbReturn.Append("\\r");
                        break;
                    case '\t':
                        sbReturn.Append("\\t");
                        break;
                    default:
                        if (chrCurrent < ' ')
                        {
                            sbReturn.Append(string.Format("\\u{0:x4}", (int)chrCurrent));
                        }
                        else
                        {
                            sbReturn.Append(chrCurrent);
                        }
                        break;
                }
            }

            return sbReturn.ToString();
        }

        public string Encode()
        {
            if (string.IsNullOrEmpty(m_Action))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("{\"act\":\"");
            sb.Append(m_Action);
            sb.Append("\"");

            if (!string.IsNullOrEmpty(m_Session))
            {
                sb.Append(",\"sid\":\"");
                sb.Append(m_Session);
                sb.Append("\"");
            }
            if (!string.IsNullOrEmpty(m_Body))
            {
                sb.Append(",\"body\":\"");
                sb.Append(escapeString(m_Body));
                sb.Append("\"");
            }

            sb.Append("}");

            return sb.ToString();
        }
	}
}
