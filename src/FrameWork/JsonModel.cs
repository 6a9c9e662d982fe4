/*
 * Maps a loose JSON text onto the public fields of subclasses by reflection, and writes those
 * fields back out as JSON. The public Parse and ParseArray reset a static cursor over the input.
 * nextToken then hands out one token at a time, and the private Parse, ParseObject and ParseArray
 * recurse on each nested object or array. Field names match ignoring case. Nested JsonModel fields
 * are built and filled in place, dictionary fields get a Dictionary<string, object>, and array
 * fields need their element type registered in m_ArrayDict first. Because all cursor state is
 * static, only one parse may run at a time, guarded by bParsing.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace KingAssist.FrameWork
{
    /// <summary>
    /// 作为支持 (j)son的实体对象的基类，继承此类，实作插值解析JSON的能力
    /// </summary>
    public class JsonModel
    {
        /// <summary>
        /// 构造函数打开字典，用于存储数组<br>
        /// 用法类似：m_ArrayDict["myMember"] = typeof(MyClass);
        /// </summary>
        public JsonModel()
        {
            // Starts empty for every instance; subclass constructors add one entry per array field
            // so the array parser knows which type to create for object elements.
            m_ArrayDict = new Dictionary<string, System.Type>();
        }

        // HACK: static state for the JSON parser.
        /// <summary> 待解析的字符串 </summary>
        private static string jsonText;
        /// <summary> 上一次解析的符号是否是带引号的 </summary>
        private static bool lastSymbolQuoted;
        /// <summary> 临时记录当前正在解析的字符的下标 </summary>
        private static int pos;
        /// <summary> 当前解析的行数，供报错使用 </summary>
        private static int currentLine;
        /// <summary>
        /// 用于记录数组的字典，使用前，往这个字典里写入相应的格式<br>
        /// 记录当前数组中的数都是哪种类型。
        /// </summary>
        protected Dictionary<string, System.Type> m_ArrayDict;
        /// <summary> 是否正在解析中（解析为单线程，无法做到多线程解析） </summary>
        private static bool bParsing = false;


        /// <summary>
        /// <para>从一个json格式的字符串中解析出当前对象</para>
        /// <para>可用string wwwResult = Encoding.UTF8.GetString(data);来把www加载出来的Byte数组转为字符串</para>
        /// </summary>
        /// <param name="json">待解析的JSON字符串</param>
        public void Parse(string json)
        {
            // HACK: To avoid static state issues with the parser we'll lock any further access to it when
            // an instance is parsing.
            while (bParsing)
            {
                // Polls every 200 ms while another parse runs, because jsonText, pos and
                // currentLine are static and a second parse would move the same cursor.
                System.Threading.Thread.Sleep(200);
            }
            bParsing = true;

            // Initialize the state
            jsonText = json;
            pos = 0;
            currentLine = 1;
            // Errors thrown by the helpers are swallowed here, so fields read before the failure
            // keep their values, AfterParse is skipped for the failing object, and bParsing is
            // still cleared afterwards.
            try
            {
                // Only input whose first token is an opening brace is read; anything else leaves
                // every field as it was.
                string token = nextToken();
                if (token == "{")
                {
                    Parse();
                }
            }
            catch (Exception)
            {
            }
            bParsing = false;
        }
        /// <summary> 解析完成之后会回调 </summary>
        protected virtual void AfterParse() { }


        /// <summary>
        /// 将一个数组格式的Json解析为数组
        /// <para>如：[{"id":1, "name":"nameStr", "fff":2.4567}, {"id":2, "name":"nameStr2", "fff":10000}]</para>
        /// </summary>
        /// <param name="json">待解析的JSON字符串</param>
        /// <param name="DateType">解析出来后的对象类型</param>
        public Array ParseArray(string json, System.Type DateType)
        {
            while (bParsing)
            {
                System.Threading.Thread.Sleep(200);
            }
            bParsing = true;

            // Initialize the state
            jsonText = json;
            pos = 0;
            currentLine = 1;

            // Stays null unless the first token opens an array, and is set back to null on any
            // parse error, so callers must check for null.
            System.Array arr = null;
            try
            {
                string token = nextToken();
                if (token == "[")     // 是数组就会走这里
                {
                    // DateType applies to every element: object elements become instances of it,
                    // and scalars are converted by its type name.
                    arr = ParseArray(DateType);
                }
            }
            catch
            {
                arr = null;
            }
            bParsing = false;
            return arr;
        }





        #region 编码JSON（支持成员和数组）

        /// <summary>
        /// 根据数据类型，将对象编码为对应JSON对象字符串
        /// </summary>
        private string encodeTypeSwitch(object obj)
        {
            string str = "";
            // Arrays and nested models recurse, strings are wrapped in double quotes, and every
            // other value is written with ToString, for example 5 for an int.
            if (obj is System.Array)
            {
                str = encodeArray(obj as System.Array);
            }
            else if (obj is JsonModel)
            {
                str = (obj as JsonModel).Encode();
            }
            else if (obj is string)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("\"");
                sb.Append((String)obj);
                sb.Append("\"");
                str = sb.ToString();
            }
            else
            {
                str = obj is bool ? obj.ToString().ToLower() : obj.ToString();
            }
            return str;
        }


        /// <summary>
        /// JSON编码
        /// </summary>
        public string Encode()
        {
            StringBuilder sb = new StringBuilder();
            Type type = this.GetType();
            // Only public instance fields are written; properties are not, and the protected
            // m_ArrayDict never appears in the output.
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

            foreach (FieldInfo field in fields)
            {
                if (String.IsNullOrEmpty(field.Name)) continue;
                String name = field.Name;
                object obj = field.GetValue(this);
                // Null fields are left out entirely, so a null string or array gives no key at
                // all, while value-type fields are always written.
                if (obj == null) continue;

                sb.Append(",\"");
                sb.Append(name);
                sb.Append("\":");
                sb.Append(encodeTypeSwitch(obj));
            }

            if (sb.Length == 0) { return "{}"; }
            // Each pair was prefixed with a comma, and ToString(1, ...) drops the first one: for
            // id=1 and name "a" the builder holds ,"id":1,"name":"a" and the result is
            // {"id":1,"name":"a"}.
            return "{" + sb.ToString(1, sb.Length - 1) + "}";
        }

        /// <summary>
        /// 将数组编码为JSON数组字符串
        /// </summary>
        private String encodeArray(Array arr)
        {
            StringBuilder sb = new StringBuilder();
            int count = arr.Length;
            for (int i = 0; i < count; i++)
            {
                sb.Append(",");
                sb.Append(encodeTypeSwitch(arr.GetValue(i)));
            }
            if (sb.Length == 0) { return "[]"; }
            // An array holding 1 and 2 builds ,1,2 and returns [1,2]; an empty array returns [].
            return "[" + sb.ToString(1, sb.Length - 1) + "]";
        }

        #endregion

        #region 解码JSON（支持嵌套对象和数组）
        /// <summary>
        /// 执行将Json对象解析到当前实体成员的接口
        /// </summary>
        private void Parse()
        {
            Type type = this.GetType();

            string token;
            // Runs after the opening brace has been consumed and loops until the closing brace or
            // the end of input, where nextToken returns an empty string.
            while ((token = nextToken()) != "")
            {
                // Commas and the closing brace count only when unquoted, so a quoted key such as
                // "}" is still read as a name.
                if ((token == ",") && !lastSymbolQuoted) { continue; }
                if ((token == "}") && !lastSymbolQuoted) { break; }

                String propertyName = token;    // a propertyName

                // Expect ':' between propertyName:value
                token = nextToken();
                if (token != ":") { throw new Exception("Expected ':' but got '" + token + "' instead."); }

                // Keys with no matching public field still have their values read, which keeps the
                // cursor aligned, but nothing is stored.
                FieldInfo field = type.GetField(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                // Parse Value
                token = nextToken();

                if ((token == "{") && !lastSymbolQuoted) // 表示是对象
                {
                    #region 解析对象
                    if (field != null)
                    {
                        // The field type needs a parameterless constructor, and the new object
                        // picks the branch. A JsonModel reads its own members from the shared
                        // cursor. A dictionary field gets a fresh Dictionary<string, object>. Any
                        // other type has the JSON object read and discarded.
                        object obj = Activator.CreateInstance(field.FieldType);
                        if (obj is JsonModel) // obj是JsonModel类型
                        {
                            JsonModel temp = obj as JsonModel;
                            // The nested instance reads from the same static cursor, so when it
                            // returns the position is just past its closing brace and its own
                            // AfterParse has run.
                            temp.Parse();     // 先初始化
                            field.SetValue(this, temp);
                        }
                        else if (obj is IDictionary) // obj是字典类型
                        {
                            field.SetValue(this, ParseObject());
                        }
                        else // obj是标量类型
                        {
                            ParseObject();
                        }
                    }
                    else
                    {
                        ParseObject();
                    }
                    #endregion
                }
                else if (NativeDecryptApi.EncryptAPI4(token, lastSymbolQuoted)) // 表示是数组
                {
                    #region 解析数组
                    // The element type is looked up in m_ArrayDict under the key exactly as
                    // written in the JSON, case-sensitively, although the field itself matched
                    // ignoring case. With no entry, or no field, the array is read and discarded.
                    if (field != null)
                    {
                        if (m_ArrayDict.ContainsKey(propertyName) == true)
                        {
                            field.SetValue(this, ParseArray(m_ArrayDict[propertyName]));
                        }
                        else
                        {
                            ParseArray(null);
                        }
                    }
                    else
                    {
                        ParseArray(null);
                    }
                    #endregion
                }
                else
                {
                    #region 解析标量
                    if (field != null)
                    {
                        // Scalars are converted by the field type's short Name: for an int field
                        // the token 42 becomes 42 and a non-numeric token becomes 0.
                        field.SetValue(this, ParseScalar(field.FieldType.Name, token));
                    }
                    #endregion
                }
            }
            // Runs once per object, after its closing brace, so a subclass sees every field
            // already set.
            AfterParse();
        }


        /// <summary>
        /// 解析一个对象
        /// </summary>
        private object ParseObject()
        {
            // Builds the untyped map used for dictionary fields and skipped objects; values are
            // raw token strings, nested dictionaries or object arrays, never converted numbers.
            Dictionary<String, object> table = new Dictionary<String, object>();

            String token;
            while ((token = nextToken()) != "")
            {
                if ((token == ",") && !lastSymbolQuoted) { continue; }
                if ((token == "}") && !lastSymbolQuoted) { break; }

                String propertyName = token;    // a propertyName

                // Expect ':' between propertyName:value
                token = nextToken();
                if (token != ":") { throw new Exception("Expected ':' but got '" + token + "' instead."); }

                Object value = null;
                // Parse Value
                token = nextToken();

                if ((token == "{") && !lastSymbolQuoted) // 表示是对象
                {
                    value = ParseObject();
                }
                else if ((token == "[") && !lastSymbolQuoted) // 表示是数组
                {
                    value = ParseArray(null);
                }
                else
                {
                    value = token;
                }
                // Add throws on a repeated key, which ends the whole parse through the caller's
                // catch.
                table.Add(propertyName, value);
            }
            return table;
        }


        /// <summary>
        /// 将一个数组格式的Json解析为数组
        /// </summary>
        private System.Array ParseArray(Type myType)
        {
            // Reads elements until the closing bracket, and myType applies at every nesting level,
            // so [[1,2]] with typeof(int) gives an object array holding an array of two ints.
            ArrayList arr = new ArrayList();
            string token;

            while ((token = nextToken()) != "")
            {
                if ((token == ",") && !lastSymbolQuoted) { continue; }
                if ((token == "]") && !lastSymbolQuoted) { break; }

                object value = null;
                if ((token == "{") && !lastSymbolQuoted) // 表示是对象
                {
                    if (myType != null)
                    {
                        // When an element is a JSON object, myType must derive from JsonModel or
                        // this cast throws.
                        JsonModel obj = (JsonModel)Activator.CreateInstance(myType);
                        if (obj != null)
                        {
                            obj.Parse();
                            value = obj;
                        }
                        else
                        {
                            value = ParseObject();
                        }
                    }
                    else
                    {
                        value = ParseObject();
                    }
                }
                else if ((token == "[") && !lastSymbolQuoted) // 表示是数组
                {
                    value = ParseArray(myType);
                }
                else
                {
                    String properTypeName = "";
                    // With no element type the name stays empty, and ParseScalar returns the token
                    // unchanged as a string.
                    if (myType != null) { properTypeName = myType.Name; }
                    value = ParseScalar(properTypeName, token);
                }
                arr.Add(value);
            }

            // ToArray returns object[], so callers cast the elements, for example
            // (int)arr.GetValue(0), rather than the array.
            return arr.ToArray();
        }

        /// <summary>
        /// 解析基础数据类型,如int，string等
        /// </summary>
        private object ParseScalar(string ProperTypeName, string Symbol)
        {
            object returnObj;
            // Matches Type.Name values; numbers use TryParse, so an unparsable token becomes 0
            // instead of failing, for example "abc" as Int32 gives 0.
            switch (ProperTypeName)
            {
                case "String":
                    returnObj = Symbol;
                    break;
                case "Single":
                    float fTemp = 0;
                    float.TryParse(Symbol, out fTemp);
                    returnObj = fTemp;
                    break;
                case "Double":
                    double dTemp = 0;
                    double.TryParse(Symbol, out dTemp);
                    returnObj = dTemp;
                    break;
                case "Int32":
                    int iTemp = 0;
                    int.TryParse(Symbol, out iTemp);
                    returnObj = iTemp;
                    break;
                case "Int64":
                    long lTemp = 0;
                    long.TryParse(Symbol, out lTemp);
                    returnObj = lTemp;
                    break;

                case "Boolean":
                    bool bTemp = false;
                    // Only a case-insensitive "true" gives true; "1" or "yes" give false.
                    if (Symbol.ToLower() == "true")
                    {
                        bTemp = true;
                    }
                    returnObj = bTemp;
                    break;
                default:
                    returnObj = Symbol;
                    break;
            }
            return returnObj;
        }

        /// <summary>
        /// JSON分析器,在一段数据字符串中将 解析，分离，获取可用节点
        /// </summary>
        private string nextToken()
        {
            // Returns one token from the shared cursor: a single structural character, the
            // unescaped contents of a quoted string, or a run of bare characters. lastSymbolQuoted
            // is set only for the quoted case, so callers can tell a quoted "{" from a real brace.
            lastSymbolQuoted = false;

            // 符号数据流
            char c;
            char quoteChar = '\0';
            bool quoted = false;
            bool escaped = false;
            bool singleComment = false;
            bool multiComment = false;
            bool token = false;

            String tokenValue = "";

            while (pos < jsonText.Length)
            {
                c = jsonText[pos++];
                if (c == '\n' && !token) currentLine += 1;

                if (singleComment)
                {
                    if (c == '\n' || c == '\r')
                    {
                        singleComment = false;
                        ++pos;
                    }
                }
                else if (multiComment)
                {
                    // A multi-line comment ends at * followed by /, and the increment steps past
                    // the slash.
                    if (c == '*' && jsonText[pos] == '/')
                    {
                        multiComment = false;
                        ++pos;
                    }
                }
                else if (quoted)
                {
                    if (escaped)
                    {
                        escaped = false;
                        if (c == '\'' || c == '"')
                        {
                            tokenValue += c;
                        }
                        else if (c == 't')
                        {
                            tokenValue += "\t";
                        }
                        else if (c == 'n')
                        {
                            tokenValue += "\n";
                        }
                        else if (c == '\\')
                        {
                            tokenValue += "\\";
                        }
                        else if (c == 'r')
                        {
                            tokenValue += "\r";
                        }
                        else if (c == '/')
                        {
                            tokenValue += "/";
                        }
                        else if (c == 'b')
                        {
                            tokenValue += "\b";
                        }
                        else if (c == 'f')
                        {
                            tokenValue += "\f";
                        }
                        else if (c == 'u')
                        {
                            tokenValue += (char)Convert.ToInt32(jsonText.Substring(pos, 4), 16);
                            pos += 4;
                        }
                        else
                        {
                            throw new Exception("Invalid escape sequence '\\" + c + "'");
                        }
                    }
                    else
                    {
                        if (c == '\\')
                        {
                            escaped = true;
                            continue;
                        }

                        if (c == quoteChar) { return tokenValue; }
                        tokenValue += c;
                    }
                }
                else if (NativeDecryptApi.EncryptAPI3(c))
                {
                    // When GameHelper.EncryptAPI3 accepts the character, a following '/' opens a
                    // single-line comment and a following '*' a multi-line one; otherwise the
                    // character is dropped.
                    if (jsonText[pos] == '/')
                    {
                        singleComment = true;
                        ++pos;
                    }
                    else if (jsonText[pos] == '*')
                    {
                        multiComment = true;
                        ++pos;
                    }
                }
                else if (token)
                {
                    // A bare token ends at whitespace or a delimiter, and pos-- pushes that
                    // character back so the next call sees it: in 12,3 the first call returns 12
                    // and the next returns the comma.
                    if (c == ' ' || c == '\n' || c == '\r' || c == '\t' || c == ',' || c == ':' || c == '}' || c == ']')
                    {
                        pos--;
                        return tokenValue;
                    }
                    tokenValue += c;
                }
                else
                {
                    if (c != ' ' && c != '\t' && c != '\n' && c != '\r')
                    {
                        // Outside a token, a character accepted by GameHelper.EncryptAPI1 is
                        // returned on its own, while one accepted by GameHelper.EncryptAPI2 opens
                        // a quoted string that only the same character closes.
                        if (NativeDecryptApi.EncryptAPI1(c))
                        {
                            return "" + c;
                        }

                        if (NativeDecryptApi.EncryptAPI2(c))
                        {
                            quoted = true;
                            quoteChar = c;
                            lastSymbolQuoted = true;
                        }
                        else
                        {
                            token = true;
                            tokenValue += c;
                        }
                    }
                }
            }
            // Input that ends inside a string throws; a bare token that runs to the end is
            // returned, and exhausted input returns an empty string, which the loops treat as the
            // end.
            if (quoted)
            {
                throw new Exception("Unexpected end of data. Expected ( " + quoteChar + " )");
            }
            return tokenValue;
        }

        #endregion
    }
}
