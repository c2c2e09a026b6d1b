/*
 * Parses an INI-style file completely in the constructor into a dictionary of sections, each
 * mapping keys to values, and then serves lookups through a read-only indexer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

public class CIniFile : CLocalFile
{
    StreamReader m_sr = null;
    Dictionary<string, Dictionary<string, string>> m_section;

    public CIniFile(string fileName) : base(fileName)
    {
        m_section = new Dictionary<string, Dictionary<string, string>>();
        if (m_fs != null) m_sr = new StreamReader(m_fs);
        string[] split = null;
        string section = null;
        while ((m_sr != null) && !m_sr.EndOfStream)
        {
            split = CStringConverter.splitAssign(m_sr.ReadLine());
            // A null split ends parsing, and later lines stay unread.
            if (split == null) return;
            for (int i = 0; i < split.Length; i++) split[i] = split[i].Trim();
            // Section names are stored with their brackets, e.g. "[main]". A repeated header
            // replaces the earlier section with an empty one.
            if ((split.Length == 1) && (split[0][0] == '[') && (split[0][split[0].Length - 1] == ']'))
            {
                section = split[0];
                m_section[section] = new Dictionary<string, string>();
            }
            if (split.Length == 2)
            {
                // Key-value pairs that come before any header go into a section named "[]".
                if (section == null)
                {
                    section = "[]";
                    m_section[section] = new Dictionary<string, string>();
                }
                m_section[section][split[0]] = split[1];
            }
        }
    }

    [IndexerName("Section")]
    public Dictionary<string, string> this[string section]
    {
        get
        {
            return m_section.ContainsKey(section) ? m_section[section] : null;
        }
    }
}
