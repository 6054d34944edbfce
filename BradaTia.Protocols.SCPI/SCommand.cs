using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BradaTia.Protocols.SCPI
{
    /// <summary>
    /// A registered command: its pattern and its handler. The pattern is a header, then after white
    /// space the parameters. The header's mnemonics are separated by ":" (a leading one is
    /// optional); the capitals are the short form, so SYSTem answers to SYST and SYSTEM in any case.
    /// "[:NODE]" may be left out, "#(a:b)" is a numeric suffix from a to b that reads 1 when left
    /// out, and "?" ends a query. Parameters are separated by ","; each is one or more alternatives
    /// separated by "|": &lt;Numeric&gt;, &lt;Boolean&gt;, &lt;QuoteStr&gt;, &lt;UnquoStr&gt; or a
    /// literal word; "[ ]" holds parameters that are given all together or not at all.
    /// </summary>
    public class SCommand
    {
        private static readonly Regex NodePattern = new Regex(@"(\[)?:?([*A-Za-z_]+)(?:\[?#\((\d+):(\d+)\)\]?)?\]?");
        private static readonly Regex PartPattern = new Regex(@"^([*A-Za-z_]+)(\d*)$");
        private static readonly Regex NumberPattern = new Regex(@"^([+-]?(?:\d+\.?\d*|\.\d+)(?:[eE][+-]?\d+)?)\s*([A-Za-z]*)$");

        private class Node
        {
            public string Long, Short;
            public bool Optional;
            public int Suffix = -1, Min, Max;
        }

        private class Slot
        {
            public string[] Alternatives;
            public string[] Shorts;
            public int Group;
        }

        private readonly List<Node> nodes = new List<Node>();
        private readonly List<Slot> slots = new List<Slot>();
        private readonly bool query;
        private int suffixes;

        public SCommand(string pattern, OnCommandEventHandler handler)
        {
            Pattern = pattern;
            Handler = handler;
            pattern = pattern.Trim();
            int space = pattern.IndexOfAny(new char[] { ' ', '\t' });
            string header = space < 0 ? pattern : pattern.Substring(0, space);
            query = header.EndsWith("?");
            foreach (Match m in NodePattern.Matches(header))
            {
                Node node = new Node();
                node.Optional = m.Groups[1].Success;
                node.Long = m.Groups[2].Value.ToUpperInvariant();
                node.Short = ShortForm(m.Groups[2].Value);
                if (m.Groups[3].Success)
                {
                    node.Suffix = suffixes++;
                    node.Min = int.Parse(m.Groups[3].Value);
                    node.Max = int.Parse(m.Groups[4].Value);
                }
                nodes.Add(node);
            }

            // "Start[,<Numeric>][,<Numeric>]": each "[" opens a group of its own.
            int group = -1, groups = 0;
            string text = string.Empty;
            foreach (char c in (space < 0 ? string.Empty : pattern.Substring(space)) + ",")
            {
                if (c == '[' || c == ']' || c == ',')
                {
                    if (text.Trim().Length > 0)
                    {
                        Slot slot = new Slot();
                        slot.Alternatives = text.Trim().Split('|');
                        slot.Shorts = Array.ConvertAll(slot.Alternatives, ShortForm);
                        slot.Group = group;
                        slots.Add(slot);
                    }
                    text = string.Empty;
                    if (c == '[') group = groups++;
                    if (c == ']') group = -1;
                }
                else
                    text += c;
            }
        }

        public string Pattern { get; private set; }

        public OnCommandEventHandler Handler { get; private set; }

        /// <summary>The leading capitals of a mnemonic or literal word, upper-cased.</summary>
        private static string ShortForm(string word)
        {
            int n = 0;
            while (n < word.Length && !char.IsLower(word[n])) n++;
            return word.Substring(0, n).ToUpperInvariant();
        }

        /// <summary>
        /// Fills the command's suffixes and parameters when the line's header and parameters fit
        /// this pattern; otherwise gives the error, Undefined_header when the header does not fit.
        /// </summary>
        internal CommandError? Match(CommandInfo info, string[] values, List<UnitInfo> units)
        {
            string header = info.HeaderPart.TrimStart(':');
            if (header.EndsWith("?") != query)
                return CommandError.Undefined_header;
            string[] parts = header.TrimEnd('?').Split(':');
            int[] suffix = new int[suffixes];
            bool outOfRange = false;
            if (!MatchNodes(0, parts, 0, suffix, ref outOfRange))
                return outOfRange ? CommandError.Header_suffix_out_of_range : CommandError.Undefined_header;

            ParameterInfo[] parameters = new ParameterInfo[slots.Count];
            if (!MatchSlots(0, values, 0, parameters, units))
            {
                int required = slots.FindAll(s => s.Group < 0).Count;
                if (values.Length > slots.Count) return CommandError.Parameter_not_allowed;
                if (values.Length < required) return CommandError.Missing_parameter;
                return CommandError.Data_type_error;
            }
            info.NumericSuffix = suffix;
            info.ParamInfo = parameters;
            return null;
        }

        private bool MatchNodes(int n, string[] parts, int p, int[] suffix, ref bool outOfRange)
        {
            if (n == nodes.Count)
                return p == parts.Length;
            Node node = nodes[n];
            Match part = p < parts.Length ? PartPattern.Match(parts[p]) : System.Text.RegularExpressions.Match.Empty;
            string name = part.Success ? part.Groups[1].Value.ToUpperInvariant() : null;
            if (name == node.Long || name == node.Short)
            {
                string digits = part.Groups[2].Value;
                int value = digits.Length > 0 ? int.Parse(digits) : 1;
                if (node.Suffix < 0 ? digits.Length == 0 : value >= node.Min && value <= node.Max)
                {
                    if (node.Suffix >= 0) suffix[node.Suffix] = value;
                    if (MatchNodes(n + 1, parts, p + 1, suffix, ref outOfRange)) return true;
                }
                else if (node.Suffix >= 0)
                    outOfRange = true;
            }
            if (!node.Optional)
                return false;
            if (node.Suffix >= 0) suffix[node.Suffix] = 1;
            return MatchNodes(n + 1, parts, p, suffix, ref outOfRange);
        }

        /// <summary>
        /// Takes the values for the parameters from slot s on, an optional group first with its
        /// values, then without them.
        /// </summary>
        private bool MatchSlots(int s, string[] values, int v, ParameterInfo[] parameters, List<UnitInfo> units)
        {
            if (s == slots.Count)
                return v == values.Length;
            int group = slots[s].Group, end = s + 1;
            while (group >= 0 && end < slots.Count && slots[end].Group == group) end++;
            if (v + end - s <= values.Length)
            {
                bool fits = true;
                for (int i = s; i < end && fits; i++)
                    fits = (parameters[i] = Take(slots[i], values[v + i - s], units)) != null;
                if (fits && MatchSlots(end, values, v + end - s, parameters, units)) return true;
            }
            if (group < 0)
                return false;
            for (int i = s; i < end; i++)
                parameters[i] = new ParameterInfo(string.Empty, ParameterType.None);
            return MatchSlots(end, values, v, parameters, units);
        }

        /// <summary>
        /// The first alternative the value fits: a literal word (its whole spelling, or its
        /// capitals where no other word of the parameter has the same), then a number, a Boolean,
        /// a quoted string and last any unquoted text.
        /// </summary>
        private static ParameterInfo Take(Slot slot, string value, List<UnitInfo> units)
        {
            string upper = value.ToUpperInvariant();
            for (int i = 0; i < slot.Alternatives.Length; i++)
            {
                string word = slot.Alternatives[i];
                if (word.StartsWith("<")) continue;
                if (upper == word.ToUpperInvariant()
                    || (upper == slot.Shorts[i] && slot.Shorts[i].Length > 0 && Array.FindAll(slot.Shorts, x => x == upper).Length == 1))
                    return new ParameterInfo(word, ParameterType.Character);
            }
            bool quoted = value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0];
            if (Array.IndexOf(slot.Alternatives, "<Numeric>") >= 0)
            {
                if (upper == "MIN" || upper == "MINIMUM" || upper == "MAX" || upper == "MAXIMUM")
                    return new ParameterInfo(upper.Substring(0, 3), ParameterType.Numeric);
                Match number = NumberPattern.Match(value);
                if (number.Success && number.Groups[2].Length == 0)
                    return new ParameterInfo(number.Groups[1].Value, ParameterType.Numeric);
                UnitInfo unit = number.Success ? units.Find(u => u.Name.Equals(number.Groups[2].Value, StringComparison.OrdinalIgnoreCase)) : null;
                if (unit != null)
                    return new ParameterInfo((double.Parse(number.Groups[1].Value, CultureInfo.InvariantCulture) * unit.Factor).ToString("R", CultureInfo.InvariantCulture), ParameterType.Numeric);
            }
            if (Array.IndexOf(slot.Alternatives, "<Boolean>") >= 0 && (upper == "1" || upper == "ON" || upper == "0" || upper == "OFF"))
                return new ParameterInfo(upper == "1" || upper == "ON" ? "1" : "0", ParameterType.Boolean);
            if (Array.IndexOf(slot.Alternatives, "<QuoteStr>") >= 0 && quoted)
                return new ParameterInfo(value, ParameterType.QuoteStr);
            if (Array.IndexOf(slot.Alternatives, "<UnquoStr>") >= 0 && !quoted && value.Length > 0)
                return new ParameterInfo(value, ParameterType.UnquoStr);
            return null;
        }
    }
}
