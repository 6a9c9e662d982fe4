/*
 * Builds and reads the request envelope, a JSON-style object with act, sid and body fields whose
 * body is itself a JSON object carried as an escaped string. To send, callers set Action and
 * Session, add body fields with AppendField, finish with CloseBody, and call Encode, which escapes
 * the body once. The string constructor does the reverse, locating each field by plain text search
 * and unescaping the body. No JSON library is involved, so only the layout produced by Encode is
 * handled.
 */
using System;
using System.Globalization;
using System.Text;

namespace KingAssist.FrameWork
{
    public class RequestMessage
    {
        private String m_Action;
        private String m_Session;
        private String m_Body;

        public RequestMessage()
        {
            m_Action = String.Empty;
            m_Session = String.Empty;
            m_Body = String.Empty;
        }

        public RequestMessage(String actionName, String Session)
        {
            m_Action = actionName;
            m_Session = Session;
            m_Body = String.Empty;
        }

        public RequestMessage(String request)
        {
            // A field missing from the text leaves its member null, whereas the other constructors
            // use String.Empty.
            int start = -1;
            int len = -1;
            start = request.IndexOf("\"act\":\"");
            if (start >= 0)
            {
                // 7 is the length of the quoted key with its colon and opening quote; the value
                // runs to the next quote.
                start += 7;
                len = request.IndexOf("\"", start);
                m_Action = request.Substring(start, len - start);
            }

            start = request.IndexOf("\"sid\":\"");
            if (start >= 0)
            {
                start += 7;
                len = request.IndexOf("\"", start);
                m_Session = request.Substring(start, len - start);
            }

            start = request.IndexOf("\"body\":\"");
            if (start >= 0)
            {
                start += 8;
                // The body runs to two characters before the end, which drops its closing quote
                // and the outer brace. For example, {"act":"A","body":"{\"x\":1}"} yields a raw
                // body of {\"x\":1}, which unescapes to {"x":1}.
                len = request.Length - 2;
                m_Body = request.Substring(start, len - start);
                m_Body = unescapeString(m_Body);
            }
        }

        public String Action
        {
            get { return m_Action; }
            set { m_Action = value; }
        }

        public String Session
        {
            get { return m_Session; }
            set { m_Session = value; }
        }

        public String Body
        {
            get { return m_Body; }
            set { m_Body = value; }
        }

        /// <summary>
        /// The first call opens the body with '{' and later calls prefix ','. Only String and boxed
        /// int values are accepted, and anything else throws. For example, AppendField("id", 5)
        /// then AppendField("nm", "a") gives {"id":5,"nm":"a", which still needs CloseBody.
        /// </summary>
        public void AppendField(String strKey, Object objData)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendFormat("\"{0}\":", strKey);
            if (objData is String)
            {
                strBuilder.AppendFormat("\"{0}\"", objData);
            }
            else if (objData is int)
            {
                strBuilder.Append(objData.ToString());
            }
            else
            {
                throw new Exception("AppendField: Unsupported type!!!'");
            }

            if (String.IsNullOrEmpty(m_Body))
            {
                m_Body = '{' + strBuilder.ToString();
            }
            else
            {
                m_Body = m_Body + ',' + strBuilder.ToString();
            }
        }

        public void CloseBody()
        {
            // Appends the closing brace only once, and leaves an empty body empty.
            if (!String.IsNullOrEmpty(m_Body) && !m_Body.EndsWith("}"))
            {
                m_Body += '}';
            }
        }

        private String unescapeString(String escapedValue)
        {
            StringBuilder strBuilder = new StringBuilder();
            int length = escapedValue.Length;
            int index = 0;
            bool startEscape = false;
            while (index < length)
            {
                char charValue = escapedValue[index++];

                if (startEscape)
                {
                    startEscape = false;
                    if (charValue == '\'' || charValue == '\"')
                    {
                        strBuilder.Append(charValue);
                    }
                    else if (charValue == '\\')
                    {
                        strBuilder.Append('\\');
                    }
                    else if (charValue == 'b')
                    {
                        strBuilder.Append('\b');
                    }
                    else if (charValue == 'f')
                    {
                        strBuilder.Append('\f');
                    }
                    else if (charValue == 'n')
                    {
                        strBuilder.Append('\n');
                    }
                    else if (charValue == 'r')
                    {
                        strBuilder.Append('\r');
                    }
                    else if (charValue == 't')
                    {
                        strBuilder.Append('\t');
                    }
                    else if (charValue == 'u')
                    {
                        String unicode = escapedValue.Substring(index, 4);
                        int ivalue = 0;
                        int.TryParse(unicode, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ivalue);
                        strBuilder.Append((char)ivalue);
                        index += 4;
                    }
                }
                else if (charValue == '\\')
                {
                    startEscape = true;
                }
                else
                {
                    strBuilder.Append(charValue);
                }
            }

            return strBuilder.ToString();
        }

        private String escapeString(String strValue)
        {
            StringBuilder strBuilder = new StringBuilder();
            int length = strValue.Length;
            int index = 0;
            while (index < length)
            {
                char charValue = strValue[index++];

                switch (charValue)
                {
                    case '"':
                        strBuilder.Append("\\\"");
                        break;
                    case '\\':
                        strBuilder.Append("\\\\");
                        break;
                    case '\b':
                        strBuilder.Append("\\b");
                        break;
                    case '\f':
                        strBuilder.Append("\\f");
                        break;

                    case '\n':
                        strBuilder.Append("\\n");
                        break;

                    case '\r':
                        strBuilder.Append("\\r");
                        break;

                    case '\t':
                        strBuilder.Append("\\t");
                        break;

                    default:
                        if (charValue < ' ')
                        {
                            strBuilder.Append(String.Format("\\u{0:x4}", (Int32)charValue));
                        }
                        else
                        {
                            strBuilder.Append(charValue);
                        }
                        break;
                }
            }

            return strBuilder.ToString();
        }

        public String Encode()
        {
            // Without an action there is no request, so an empty string is returned.
            if (String.IsNullOrEmpty(m_Action))
            {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("{\"act\":\"");
            sb.Append(m_Action);
            sb.Append('\"');

            if (!String.IsNullOrEmpty(m_Session))
            {
                sb.Append(",\"sid\":\"");
                sb.Append(m_Session);
                sb.Append('\"');
            }

            // Empty session or body fields are left out. For example, Action Arena.challenge with
            // body {"a":1} encodes to {"act":"Arena.challenge","body":"{\"a\":1}"}.
            if (!String.IsNullOrEmpty(m_Body))
            {
                sb.Append(",\"body\":\"");
                sb.Append(escapeString(m_Body));
                sb.Append('\"');
            }
            sb.Append('}');

            return sb.ToString();
        }
    }
}
