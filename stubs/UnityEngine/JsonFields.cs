// Part of the Unity engine stand-in (not the engine): reads a JSON object into an object's serialized
// fields (public or [SerializeField]; lists, arrays and [Serializable] classes inside), as the
// engine restores a saved ScriptableObject. Used by Resources.Load and PrefabFile, which hands a
// string in a field of an engine object's type to its resolver (a reference).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal sealed class JsonFields
    {
        readonly string m_Text;
        int m_Pos;

        JsonFields(string text)
        {
            m_Text = text;
        }

        internal static void Overwrite(string json, object target)
        {
            JsonFields reader = new JsonFields(json);
            Dictionary<string, object> values = reader.ReadValue() as Dictionary<string, object>;
            if (values == null) throw new FormatException("JSON object expected");
            Fill(target, values, null);
        }

        internal static object Parse(string json)
        {
            return new JsonFields(json).ReadValue();
        }

        internal static void Fill(object target, Dictionary<string, object> values, Func<string, Type, Object> objects)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    object v;
                    if (values.TryGetValue(f.Name, out v)) f.SetValue(target, ConvertTo(v, f.FieldType, objects));
                }
            }
        }

        static object ConvertTo(object v, Type type, Func<string, Type, Object> objects)
        {
            if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (objects != null && v is string && typeof(Object).IsAssignableFrom(type)) return objects((string)v, type);
            if (type == typeof(string)) return Convert.ToString(v, CultureInfo.InvariantCulture);
            // Enum fields are read from a name as well as from a number in this stub, unlike
            // Unity's JsonUtility, which writes enums as numbers.
            if (type.IsEnum) return v is string ? Enum.Parse(type, (string)v) : Enum.ToObject(type, Convert.ToInt64(v, CultureInfo.InvariantCulture));
            if (type.IsPrimitive) return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
            List<object> list = v as List<object>;
            if (type.IsArray && list != null)
            {
                Array a = Array.CreateInstance(type.GetElementType(), list.Count);
                for (int i = 0; i < list.Count; i++) a.SetValue(ConvertTo(list[i], type.GetElementType(), objects), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && list != null)
            {
                IList l = (IList)Activator.CreateInstance(type);
                foreach (object item in list) l.Add(ConvertTo(item, type.GetGenericArguments()[0], objects));
                return l;
            }
            Dictionary<string, object> obj = v as Dictionary<string, object>;
            if (obj != null && !typeof(Object).IsAssignableFrom(type))
            {
                object o = Activator.CreateInstance(type, true);
                Fill(o, obj, objects);
                return o;
            }
            return null;
        }

        void Skip()
        {
            while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos])) m_Pos++;
        }

        char Next()
        {
            Skip();
            if (m_Pos >= m_Text.Length) throw new FormatException("Unexpected end of JSON");
            return m_Text[m_Pos];
        }

        void Expect(char c)
        {
            if (Next() != c) throw new FormatException("'" + c + "' expected at " + m_Pos);
            m_Pos++;
        }

        object ReadValue()
        {
            char c = Next();
            if (c == '{')
            {
                m_Pos++;
                Dictionary<string, object> d = new Dictionary<string, object>();
                if (Next() == '}') { m_Pos++; return d; }
                while (true)
                {
                    string key = ReadString();
                    Expect(':');
                    d[key] = ReadValue();
                    if (Next() == ',') { m_Pos++; continue; }
                    Expect('}');
                    return d;
                }
            }
            if (c == '[')
            {
                m_Pos++;
                List<object> l = new List<object>();
                if (Next() == ']') { m_Pos++; return l; }
                while (true)
                {
                    l.Add(ReadValue());
                    if (Next() == ',') { m_Pos++; continue; }
                    Expect(']');
                    return l;
                }
            }
            if (c == '"') return ReadString();
            int start = m_Pos;
            while (m_Pos < m_Text.Length && "{}[],: \t\r\n".IndexOf(m_Text[m_Pos]) < 0) m_Pos++;
            string word = m_Text.Substring(start, m_Pos - start);
            if (word == "null") return null;
            if (word == "true") return true;
            if (word == "false") return false;
            double number;
            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
            throw new FormatException("Bad JSON value '" + word + "'");
        }

        string ReadString()
        {
            Expect('"');
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (m_Pos >= m_Text.Length) throw new FormatException("Unterminated JSON string");
                char c = m_Text[m_Pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                char e = m_Text[m_Pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        sb.Append((char)int.Parse(m_Text.Substring(m_Pos, 4), NumberStyles.HexNumber));
                        m_Pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
