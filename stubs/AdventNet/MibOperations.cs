/*
 * Builds a label-to-OID table from MIB files by reading only their `::= { parent n ... }`
 * assignments, so a MibNode here carries just a label and an OID. The library's MibOperations
 * parses whole modules, and its nodes also give syntax, access and description.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using adventnet.snmp.snmp2;

namespace adventnet.snmp.mibs
{
    public class MibNode
    {
        public readonly string label;
        private readonly int[] _Oid;

        internal MibNode(string label, int[] oid)
        {
            this.label = label;
            _Oid = oid;
        }

        public int[] getOID()
        {
            return (int[])_Oid.Clone();
        }
    }

    /// <summary>
    /// Reads the OID assignments of MIB modules (`name OBJECT-TYPE ... ::= { parent n }`,
    /// `name OBJECT IDENTIFIER ::= { parent n }` and the other macros that end the same way).
    /// A parent may come from any loaded module; a module named in IMPORTS is loaded from the
    /// same folder when a file of that name is there. The SMI roots are known from the start.
    /// </summary>
    public class MibOperations
    {
        private static readonly string[] Macros = { "OBJECT-TYPE", "OBJECT", "MODULE-IDENTITY", "OBJECT-IDENTITY",
            "NOTIFICATION-TYPE", "OBJECT-GROUP", "NOTIFICATION-GROUP", "MODULE-COMPLIANCE" };

        private readonly Dictionary<string, MibNode> _Labels = new Dictionary<string, MibNode>();
        private readonly Dictionary<string, MibNode> _Oids = new Dictionary<string, MibNode>();
        private readonly List<KeyValuePair<string, List<string>>> _Pending = new List<KeyValuePair<string, List<string>>>();
        private readonly List<string> _Modules = new List<string>();

        public MibOperations()
        {
            Define("ccitt", new int[] { 0 });
            Define("iso", new int[] { 1 });
            Define("joint-iso-ccitt", new int[] { 2 });
            Define("org", new int[] { 1, 3 });
            Define("dod", new int[] { 1, 3, 6 });
            Define("internet", new int[] { 1, 3, 6, 1 });
            Define("directory", new int[] { 1, 3, 6, 1, 1 });
            Define("mgmt", new int[] { 1, 3, 6, 1, 2 });
            Define("mib-2", new int[] { 1, 3, 6, 1, 2, 1 });
            Define("experimental", new int[] { 1, 3, 6, 1, 3 });
            Define("private", new int[] { 1, 3, 6, 1, 4 });
            Define("enterprises", new int[] { 1, 3, 6, 1, 4, 1 });
            Define("security", new int[] { 1, 3, 6, 1, 5 });
            Define("snmpV2", new int[] { 1, 3, 6, 1, 6 });
        }

        public void loadMibModule(string path)
        {
            List<string> tokens = Tokenize(File.ReadAllText(path));
            int begin = tokens.IndexOf("DEFINITIONS");
            if (begin < 1)
                throw new FormatException(path + " is not a MIB module");
            if (_Modules.Contains(tokens[begin - 1]))
                return;
            _Modules.Add(tokens[begin - 1]);
            string folder = path.Substring(0, Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\')) + 1);
            string name = null;
            for (int i = begin; i < tokens.Count; i++)
            {
                if (tokens[i] == "IMPORTS")
                {
                    for (i++; i < tokens.Count && tokens[i] != ";"; i++)
                        if (tokens[i] == "FROM" && i + 1 < tokens.Count && File.Exists(folder + tokens[i + 1]))
                            loadMibModule(folder + tokens[i + 1]);
                }
                else if (i + 1 < tokens.Count && char.IsLower(tokens[i][0]) && Array.IndexOf(Macros, tokens[i + 1]) >= 0)
                    name = tokens[i];
                else if (tokens[i] == "::=" && i + 1 < tokens.Count && tokens[i + 1] == "{" && name != null)
                {
                    // { parent n ... } or { parent name(n) ... }: the parent, then the numbers.
                    List<string> value = new List<string>();
                    for (i += 2; i < tokens.Count && tokens[i] != "}"; i++)
                    {
                        if (tokens[i] == "(" && i + 2 < tokens.Count)
                        {
                            value[value.Count - 1] = tokens[i + 1];
                            i += 2;
                        }
                        else
                            value.Add(tokens[i]);
                    }
                    _Pending.Add(new KeyValuePair<string, List<string>>(name, value));
                    name = null;
                }
            }
            Resolve();
        }

        /// <summary>
        /// The deepest loaded node on the OID's path, or null.
        /// </summary>
        public MibNode getNearestNode(SnmpOID oid)
        {
            int[] arcs = oid.ToIntArray();
            for (int n = arcs.Length; n > 0; n--)
            {
                MibNode node;
                if (_Oids.TryGetValue(Key(arcs, n), out node))
                    return node;
            }
            return null;
        }

        private void Resolve()
        {
            bool progress = true;
            while (progress)
            {
                progress = false;
                for (int i = _Pending.Count - 1; i >= 0; i--)
                {
                    List<string> value = _Pending[i].Value;
                    if (value.Count == 0 || !_Labels.ContainsKey(value[0]))
                        continue;
                    List<int> oid = new List<int>(_Labels[value[0]].getOID());
                    for (int k = 1; k < value.Count; k++)
                        oid.Add(int.Parse(value[k]));
                    Define(_Pending[i].Key, oid.ToArray());
                    _Pending.RemoveAt(i);
                    progress = true;
                }
            }
        }

        private void Define(string label, int[] oid)
        {
            MibNode node = new MibNode(label, oid);
            _Labels[label] = node;
            _Oids[Key(oid, oid.Length)] = node;
        }

        private static string Key(int[] arcs, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
                sb.Append('.').Append(arcs[i]);
            return sb.ToString();
        }

        /// <summary>
        /// Words (letters, digits, '-', '_'), "::=" and single marks; comments and quoted text
        /// are dropped.
        /// </summary>
        private static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                    i++;
                else if (c == '-' && i + 1 < text.Length && text[i + 1] == '-')
                {
                    // A comment runs to the end of the line or to the next "--".
                    int end = i + 2;
                    while (end < text.Length && text[end] != '\n' && !(text[end] == '-' && end + 1 < text.Length && text[end + 1] == '-'))
                        end++;
                    i = (end < text.Length && text[end] == '-') ? end + 2 : end;
                }
                else if (c == '"')
                {
                    int end = text.IndexOf('"', i + 1);
                    i = end < 0 ? text.Length : end + 1;
                }
                else if (string.CompareOrdinal(text, i, "::=", 0, 3) == 0)
                {
                    tokens.Add("::=");
                    i += 3;
                }
                else if (char.IsLetterOrDigit(c))
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'
                        || (text[i] == '-' && !(i + 1 < text.Length && text[i + 1] == '-'))))
                        i++;
                    tokens.Add(text.Substring(start, i - start));
                }
                else
                {
                    tokens.Add(c.ToString());
                    i++;
                }
            }
            return tokens;
        }
    }
}
