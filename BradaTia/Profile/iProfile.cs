/*
 * Keeps settings in an INI-style text file of [section] headers and "key = value" lines. Public
 * calls that touch the file reread all of it into one string, the private parsers split that
 * string into lines and edit it in place, and Commit writes the whole string back over the file. A
 * lookup given a default also writes: a missing key is added with that default and saved. Load and
 * Save use reflection to map properties marked with iProfileBinding onto keys of one section,
 * named after the runtime type or given by the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;

namespace BradaTia.Profile
{
    /// <summary>
    /// Load() and Save() read this.GetType(), so a subclass only declares its bound properties and
    /// inherits the mapping.
    /// </summary>
    public class iProfile
    {
        public string FileName
        {
            get
            {
                return _FileName;
            }
        }
        /// <summary>
        /// The path exactly as passed to the constructor; every read and write goes to it.
        /// </summary>
        private string _FileName = String.Empty;
        /// <summary>
        /// Working copy of the whole file text, shared by Open, Commit and every parser below, so a
        /// read must refill it before parsing and Commit writes whatever it holds at that moment.
        /// </summary>
        private string _AllText = String.Empty;

        /// <summary>
        /// Static, so every instance waits on the same flag. DoEvents keeps the UI message loop
        /// running while another read or write holds it (on the UI thread only: elsewhere, under
        /// Mono, it would read the UI thread's X events and crash). It is taken with
        /// Interlocked.CompareExchange, so two threads cannot both find it free.
        /// </summary>
        private static int sync = 0;

        /// <summary>
        /// Makes sure the file can be read and written before any other call: the parent folder and
        /// an empty file are created if missing.
        /// </summary>
        public iProfile(string fileName)
        {
            _FileName = fileName;

            // Only a backslash is taken as the folder separator, so a path written with forward
            // slashes gets no folder created here.
            int index = fileName.LastIndexOf(@"\");
            if (index != -1)
            {
                string dir = fileName.Substring(0, index);
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
            }
            // Creating and closing at once leaves an empty file and releases the handle so later
            // opens do not collide with it.
            if (!File.Exists(fileName))
                File.Create(fileName).Close();
            else
            {
                FileInfo file = new FileInfo(fileName);
                // Clearing ReadOnly lets Commit's File.CreateText overwrite the file later.
                if ((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    file.Attributes = file.Attributes & ~FileAttributes.ReadOnly;
            }
        }

        private void Open()
        {
            // Spins until the flag goes from 0 to 1 for this caller, sleeping 5 ms per try; the
            // flag is released in finally even if the read throws.
            while (Interlocked.CompareExchange(ref sync, 1, 0) != 0)
            {
                Thread.Sleep(5);
                if (Application.MessageLoop)
                    Application.DoEvents();
            }

            try
            {
                StreamReader sr = File.OpenText(_FileName);
                _AllText = sr.ReadToEnd();
                sr.Close();
            }
            finally
            {
                sync = 0;
            }
        }

        private void Commit()
        {
            while (Interlocked.CompareExchange(ref sync, 1, 0) != 0)
            {
                Thread.Sleep(5);
                if (Application.MessageLoop)
                    Application.DoEvents();
            }

            try
            {
                // File.CreateText truncates the file, so the file ends up holding exactly
                // _AllText.
                StreamWriter sw = File.CreateText(_FileName);
                sw.Write(_AllText);
                sw.Close();
            }
            finally
            {
                sync = 0;
            }
        }

        /// <summary>
        /// Puts "key = value" before line insertLine, first stepping back over blank lines.
        /// Example: ["[A]","x = 1","","[B]"] with insertLine 3 gives "[A]\r\nx = 1\r\ny =
        /// 2\r\n\r\n[B]", so the new key follows the last entry and one blank line still parts the
        /// sections.
        /// </summary>
        private void CreateKeyValue(string[] oldItems, int insertLine, string key, string value)
        {
            string[] newItems = new string[3];

            int toInsertLine = insertLine;
            // The blank lines skipped here fall in neither part, so they are replaced by the
            // single blank line that the new entry's trailing CRLF makes.
            while (toInsertLine > 0 && oldItems[toInsertLine - 1] == String.Empty)
                toInsertLine--;

            newItems[0] = String.Join("\r\n", oldItems, 0, toInsertLine);
            newItems[1] = String.Format("{0} = {1}\r\n", key, value);
            newItems[2] = String.Join("\r\n", oldItems, insertLine, oldItems.Length - insertLine);
            // At the end of the text the empty third part is left out, so the result ends with the
            // new entry's single CRLF rather than an extra one.
            if (newItems[2] == String.Empty)
                _AllText = String.Join("\r\n", newItems, 0, 2);
            else
                _AllText = String.Join("\r\n", newItems);
        }

        private void CreateSection(string[] oldItems, int insertLine, string section, string key, string value)
        {
            // Splitting an empty file gives one empty line, so this case writes the section as the
            // whole text with no leading blank line.
            if (insertLine == 1 && oldItems[0] == String.Empty)
                _AllText = String.Format("[{0}]\r\n{1} = {2}\r\n", section, key, value);
            else
            {
                string[] newItems = new string[3];
                newItems[0] = String.Join("\r\n", oldItems, 0, insertLine);
                // With insertLine equal to the line count, old text "a\r\n" (lines "a" and "")
                // becomes "a\r\n\r\n[S]\r\nk = v\r\n", a blank line before the new section.
                newItems[1] = String.Format("[{0}]\r\n{1} = {2}\r\n", section, key, value);
                newItems[2] = String.Join("\r\n", oldItems, insertLine, oldItems.Length - insertLine);
                if (newItems[2] == String.Empty)
                    _AllText = String.Join("\r\n", newItems, 0, 2);
                else
                    _AllText = String.Join("\r\n", newItems);
            }
        }

        /// <summary>
        /// Returns the value of key in section and, if it is absent, writes it in with defaultValue
        /// (adding the section too when needed) and commits before returning the default. The
        /// caller must have filled _AllText first.
        /// </summary>
        private string GetValueA(string section, string key, string defaultValue)
        {
            // CRLF is folded to LF first, so the split on CR or LF does not produce an empty line
            // between each CR and LF.
            string[] lines = _AllText.Replace("\r\n", "\n").Split(new char[] { '\r', '\n' });
            if (lines != null && lines.Length > 0)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    // Tabs are removed but spaces are not, and the compare ignores case, so "[A]"
                    // matches section "a" but "[ A ]" does not.
                    string line = lines[i].Replace("\t", String.Empty);
                    if (line.Equals(String.Format("[{0}]", section), StringComparison.InvariantCultureIgnoreCase))
                    {
                        for (int j = i + 1; j < lines.Length; j++)
                        {
                            line = lines[j].Replace("\t", String.Empty);
                            // Reaching the next header means the key is missing from this section,
                            // so it is inserted just before that header.
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                CreateKeyValue(lines, j, key, defaultValue);
                                Commit();
                                return defaultValue;
                            }
                            // Splitting on every '=' and joining the rest back keeps '=' inside
                            // values: "url = a=b" gives key "url" and value "a=b".
                            string[] subT = line.Split(new char[] { '=' });
                            if (subT != null)
                            {
                                subT[0] = subT[0].Trim();
                                if (subT[0].Equals(key, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (subT.Length >= 2)
                                        return String.Join("=", subT, 1, subT.Length - 1).Trim();
                                    else
                                    {
                                        // A line holding the key with no '=' is replaced by a full
                                        // "key = default" line instead of adding a second entry.
                                        lines[j] = String.Format("{0} = {1}", key, defaultValue);
                                        _AllText = String.Join("\r\n", lines);
                                        Commit();
                                        return defaultValue;
                                    }
                                }
                            }
                        }
                        // The section runs to the end of the file, so the key is appended at the
                        // end.
                        CreateKeyValue(lines, lines.Length, key, defaultValue);
                        Commit();
                        return defaultValue;
                    }
                }
                // No header matched, so a new section holding the key is appended to the file.
                CreateSection(lines, lines.Length, section, key, defaultValue);
                Commit();
                return defaultValue;
            }
            return String.Empty;
        }

        /// <summary>
        /// Read-only lookup: returns String.Empty when the section or key is absent and never
        /// changes _AllText or the file.
        /// </summary>
        private string GetValueA(string section, string key)
        {
            string[] lines = _AllText.Replace("\r\n", "\n").Split(new char[] { '\r', '\n' });
            if (lines != null && lines.Length > 0)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Replace("\t", String.Empty);
                    if (line.Equals(String.Format("[{0}]", section), StringComparison.InvariantCultureIgnoreCase))
                    {
                        for (int j = i + 1; j < lines.Length; j++)
                        {
                            line = lines[j].Replace("\t", String.Empty);
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                return String.Empty;
                            }
                            string[] subT = line.Split(new char[] { '=' });
                            // Unlike the defaulting lookup, a bare key line with no '=' is passed
                            // over and the search goes on.
                            if (subT != null && subT.Length >= 2)
                            {
                                subT[0] = subT[0].Trim();
                                if (subT[0].Equals(key, StringComparison.InvariantCultureIgnoreCase))
                                    return String.Join("=", subT, 1, subT.Length - 1).Trim();
                            }
                        }
                        return String.Empty;
                    }
                }
                return String.Empty;
            }
            return String.Empty;
        }

        /// <summary>
        /// Section is trimmed and must hold no space, and the file must exist, or String.Empty
        /// comes back. Key and default are trimmed before the lookup.
        /// </summary>
        public string GetValue(string section, string key, string defaultValue)
        {
            section = section.Trim();
            if (section.IndexOf(" ") != -1)
                return String.Empty;
            if (!File.Exists(_FileName))
                return String.Empty;

            // The file is read directly, not through Open, so the static flag is taken here only
            // if the lookup goes on to Commit a default.
            StreamReader sr = File.OpenText(_FileName);
            _AllText = sr.ReadToEnd();
            sr.Close();
            return GetValueA(section, key.Trim(), defaultValue.Trim());
        }

        /// <summary>
        /// Same checks and fresh read as the overload above, but a missing key just gives
        /// String.Empty and nothing is written.
        /// </summary>
        public string GetValue(string section, string key)
        {
            section = section.Trim();
            if (section.IndexOf(" ") != -1)
                return String.Empty;
            if (!File.Exists(_FileName))
                return String.Empty;

            StreamReader sr = File.OpenText(_FileName);
            _AllText = sr.ReadToEnd();
            sr.Close();
            return GetValueA(section, key.Trim());
        }

        /// <summary>
        /// Returns false if the section holds a space or the file is missing. value must be
        /// non-null, since ToString is called on it, and its text is trimmed before storing.
        /// </summary>
        public bool SetValue(string section, string key, object value)
        {
            section = section.Trim();
            if (section.IndexOf(" ") != -1)
                return false;
            if (!File.Exists(_FileName))
                return false;

            // Rereads the file so the edit applies to its current text rather than to whatever an
            // earlier call left in _AllText.
            Open();

            if (SetValueA(section, key.Trim(), value.ToString().Trim()))
            {
                Commit();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rewrites _AllText only; the caller commits. An existing key line is replaced, otherwise
        /// the key goes before the next header, at the end of its section, or into a new section at
        /// the end.
        /// </summary>
        private bool SetValueA(string section, string key, string value)
        {
            string[] lines = _AllText.Replace("\r\n", "\n").Split(new char[] { '\r', '\n' });
            if (lines != null && lines.Length > 0)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Replace("\t", String.Empty);
                    if (line.Equals(String.Format("[{0}]", section), StringComparison.InvariantCultureIgnoreCase))
                    {
                        for (int j = i + 1; j < lines.Length; j++)
                        {
                            line = lines[j].Replace("\t", String.Empty);
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                CreateKeyValue(lines, j, key, value);
                                return true;
                            }

                            string[] subT = line.Split(new char[] { '=' });
                            if (subT != null)
                            {
                                subT[0] = subT[0].Trim();
                                if (subT[0].Equals(key, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // The whole line is rebuilt with the caller's key, so its case
                                    // in the file becomes the caller's and any tabs or spacing on
                                    // that line are dropped.
                                    lines[j] = String.Format("{0} = {1}", key, value);
                                    _AllText = String.Join("\r\n", lines);
                                    return true;
                                }
                            }
                        }
                        CreateKeyValue(lines, lines.Length, key, value);
                        return true;
                    }
                }
                CreateSection(lines, lines.Length, section, key, value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lists header names in file order, duplicates kept; an empty list comes back if the file
        /// is missing.
        /// </summary>
        public List<string> GetSections()
        {
            List<string> items = new List<string>();
            if (!File.Exists(_FileName))
                return items;
            StreamReader sr = File.OpenText(_FileName);
            _AllText = sr.ReadToEnd();
            sr.Close();
            string[] lines = _AllText.Replace("\r\n", "\n").Split(new char[] { '\r', '\n' });
            if (lines != null && lines.Length > 0)
            {
                foreach (string line in lines)
                {
                    // All spaces and tabs are removed here, so "[My Sect]" is listed as "MySect",
                    // a name GetValue and SetValue cannot find since the header still holds the
                    // space.
                    string t1 = line.Replace(" ", String.Empty).Replace("\t", String.Empty);
                    if (t1.StartsWith("[") && t1.EndsWith("]"))
                        items.Add(t1.TrimStart('[').TrimEnd(']'));
                }
            }
            return items;
        }

        /// <summary>
        /// Fills each writable property marked iProfileBinding from the section named after the
        /// runtime type. A missing key is written to the file with the property's current value, so
        /// the first Load of a new file fills it with the defaults.
        /// </summary>
        public virtual void Load()
        {
            Open();

            PropertyInfo[] ps = this.GetType().GetProperties();
            string section = this.GetType().Name;
            for (int i = 0; i < ps.Length; i++)
            {
                PropertyInfo p = ps[i];
                object[] attrs = p.GetCustomAttributes(typeof(iProfileBinding), true);
                if (attrs != null && attrs.Length > 0 && p.CanWrite)
                {
                    object oldValue = p.GetValue(this, null);
                    // Convert.ToString gives String.Empty for null, so a null property is stored
                    // with an empty value when its key is missing.
                    string newValue = GetValueA(section, p.Name, Convert.ToString(oldValue));
                    // Enum.Parse ignores case and takes names or numbers, so the number that Save
                    // writes reads back.
                    if (p.PropertyType.IsEnum)
                        p.SetValue(this, Enum.Parse(p.PropertyType, newValue, true), null);
                    else
                    {
                        Type t = p.PropertyType;
                        // Types with a public static Parse(string), such as int or double, are
                        // converted by it; any other type is assigned the string as is, which fits
                        // string properties.
                        MethodInfo m = t.GetMethod("Parse", new Type[] { typeof(string) });
                        if (m != null)
                            p.SetValue(this, m.Invoke(null, new Object[] { newValue }), null);
                        else
                            p.SetValue(this, newValue, null);
                    }
                }
            }
        }

        /// <summary>
        /// Same as Load() but reads the section named by the caller; the name is used as given,
        /// without the trim and space check of GetValue.
        /// </summary>
        public void Load(string section_Select)
        {
            Open();

            PropertyInfo[] ps = this.GetType().GetProperties();
            string section = section_Select;
            for (int i = 0; i < ps.Length; i++)
            {
                PropertyInfo p = ps[i];
                object[] attrs = p.GetCustomAttributes(typeof(iProfileBinding), true);
                if (attrs != null && attrs.Length > 0 && p.CanWrite)
                {
                    object oldValue = p.GetValue(this, null);
                    string newValue = GetValueA(section, p.Name, Convert.ToString(oldValue));
                    if (p.PropertyType.IsEnum)
                        p.SetValue(this, Enum.Parse(p.PropertyType, newValue, true), null);
                    else
                    {
                        Type t = p.PropertyType;
                        MethodInfo m = t.GetMethod("Parse", new Type[] { typeof(string) });
                        if (m != null)
                            p.SetValue(this, m.Invoke(null, new Object[] { newValue }), null);
                        else
                            p.SetValue(this, newValue, null);
                    }
                }
            }

        }

        /// <summary>
        /// Writes each readable property marked iProfileBinding under the section named after the
        /// runtime type. Each property goes through SetValue, which itself rereads and commits the
        /// file, so every property is saved separately.
        /// </summary>
        public virtual void Save()
        {
            Open();

            PropertyInfo[] ps = this.GetType().GetProperties();
            string section = this.GetType().Name;
            for (int i = 0; i < ps.Length; i++)
            {
                PropertyInfo p = ps[i];
                object[] attrs = p.GetCustomAttributes(typeof(iProfileBinding), true);
                if (attrs != null && attrs.Length > 0 && p.CanRead)
                {
                    if (p.PropertyType.IsEnum)
                    {
                        // Enums are stored as their number; the unboxing cast needs the enum's
                        // underlying type to be int.
                        int v = (int)p.GetValue(this, null);
                        SetValue(section, p.Name, v.ToString());
                    }
                    else
                    {
                        object value = p.GetValue(this, null);
                        SetValue(section, p.Name, Convert.ToString(value));
                    }
                }
            }

            // Writes the text left by the last SetValue once more; if no property was bound it
            // writes back what Open read.
            Commit();
        }

        /// <summary>
        /// Same as Save() but under the caller's section; SetValue trims that name and skips every
        /// property if it holds a space.
        /// </summary>
        public void Save(string section_select)
        {
            Open();

            PropertyInfo[] ps = this.GetType().GetProperties();
            string section = section_select;
            for (int i = 0; i < ps.Length; i++)
            {
                PropertyInfo p = ps[i];
                object[] attrs = p.GetCustomAttributes(typeof(iProfileBinding), true);
                if (attrs != null && attrs.Length > 0 && p.CanRead)
                {
                    if (p.PropertyType.IsEnum)
                    {
                        int v = (int)p.GetValue(this, null);
                        SetValue(section, p.Name, v.ToString());
                    }
                    else
                    {
                        object value = p.GetValue(this, null);
                        SetValue(section, p.Name, Convert.ToString(value));
                    }
                }
            }

            Commit();
        }

        /// <summary>
        /// Parses a "k1=v1;k2=v2" string without touching any file: the key matches without regard
        /// to case, and the value may hold '=' but not ';'. Example: "Server=x;Port=80" with key
        /// "port" gives "80"; a missing key gives String.Empty.
        /// </summary>
        public static string GetValueFrom(string text,string key)
        {
            string[] ts = text.Split(new char[] { ';' });
            foreach (string t in ts)
            {
                string[] subT = t.Split(new char[] { '=' });
                if (subT != null && subT.Length >= 2)
                {
                    subT[0] = subT[0].Trim();
                    if (subT[0].Equals(key, StringComparison.InvariantCultureIgnoreCase))
                        return String.Join("=", subT, 1, subT.Length - 1).Trim();
                }
            }
            return String.Empty;
        }
    }
}
