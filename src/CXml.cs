/*
 * Splits an HTML file into tag and text tokens, one token per Read, without an XML library. Each
 * Read takes characters up to a closing '>' or up to the next '<'. It keeps the open elements as a
 * chain linked through Parent and counts rows and cells per table. Opening or closing a recognised
 * element raises NodeEnter or NodeLeave inside Read, so listeners are updated before the caller
 * reads NodeType, Tag and Value.
 */
using System;
using System.Collections.Generic;

public class CXml
{
  public enum NODE:int
  {
    NONE = 0,
    HTML,
    HEAD,
    TITLE,
    BODY,
    TABLE,
    LINE,
    COLUMN
  };

  /// <summary>
  /// One open element. Node stays NONE for tags with no meaning here, which are still kept in the
  /// chain so their end tags match.
  /// </summary>
  public class XmlNode
  {
    public CXml.NODE Node;
    public string    Tag;
    public XmlNode   Parent;
    // A table node keeps the row and column of the table it sits in, given back when it closes.
    public int       Row;
    public int       Column;

    public XmlNode(string tag)
    {
      Node   = CXml.NODE.NONE;
      Tag    = tag;
      Parent = null;
    }
  }

  public enum XmlNodeType:int
  {
    None        = 0x00,
    DocumentType= 0x01,
    Comment     = 0x02,
    Element     = 0x04,
    EndElement  = 0x08,
    Text        = 0x10,
    Metadata    = 0x20,
    Script      = 0x40
  };

  public delegate void NodeEventHandler(CXml.XmlNode node, int row, int column);
  public event    CXml.NodeEventHandler         NodeEnter;
  public event    CXml.NodeEventHandler         NodeLeave;
  
  private CXml.XmlNodeType     m_nodeType;
  private CXml.XmlNode         m_node;
  /// <summary>
  /// Row within the current table and cell within the current row, each counted from 1 once a row
  /// or cell opens.
  /// </summary>
  private int                  m_row;
  private int                  m_column;
  private System.IO.StreamReader m_reader;
  /// <summary>
  /// Tag name and remaining text of the last token, cleared at the start of each Read.
  /// </summary>
  private List<char> m_tag;
  private List<char> m_data;

  //-----
  public CXml(string filename)
  {
    m_nodeType = XmlNodeType.None;
    m_row      = 0;
    m_column   = 0;
    m_reader   = new System.IO.StreamReader(filename);
    m_tag      = new List<char>();
    m_data     = new List<char>();
  }

  //-----
  protected void raise_NodeEnter(CXml.XmlNode node, int row, int column)
  {
    CXml.NodeEventHandler handler = NodeEnter;
    if (handler != null) handler(node, row, column);
  }

  //-----
  protected void raise_NodeLeave(CXml.XmlNode node, int row, int column)
  {
    CXml.NodeEventHandler handler = NodeLeave;
    if (handler != null) handler(node, row, column);
  }

  //-----
  public CXml.XmlNodeType NodeType { get { return m_nodeType; } }
  public string Tag    { get { return new string(m_tag.ToArray()); } }
  public string Value  { get { return new string(m_data.ToArray()); } }
  public int    Row    { get { return m_row; } }
  public int    Column { get { return m_column; } }
  
  //-----
  public bool Read()
  {
    char         c;
    System.IO.TextReader reader = null;
    int          i;
    string       tag = null;
    bool         tagAbsorb, withinTag;

    reader     = m_reader;
    m_nodeType = XmlNodeType.None;
    m_tag.Clear();
    m_data.Clear();

    withinTag = false;
    tagAbsorb = false;
    for(i = reader.Read(); i >= 0; i = reader.Read())
    {
      c = (char)i;
      // Control characters such as line breaks are dropped from text and end a tag name the way
      // whitespace does.
      if (char.IsControl(c) == false)
      {
        bool absorb = false;

        if (m_nodeType == XmlNodeType.None)
        {
          if (c == '<')
          {
            m_nodeType = XmlNodeType.Element;
            tagAbsorb  = true;
          }
          else
          {
            m_nodeType = XmlNodeType.Text;
            absorb     = true;
          }
        }
        else if (m_nodeType == XmlNodeType.Element || m_nodeType == XmlNodeType.EndElement)
        {
          // A slash before any name character makes the tag an end tag, so </tr> gives tag tr; a
          // later slash does not.
          if (c == '/' && withinTag == false)
          {
            m_nodeType = XmlNodeType.EndElement;
          }
          else if (c == '>')
          {
            break;
          }
          else if (tagAbsorb)
          {
            // The name ends at the first whitespace, and the rest goes into the data, so <td
            // class=x> gives tag td and value class=x.
            if (char.IsWhiteSpace(c))
            {
              tagAbsorb = false;
            }
            else
            {
              withinTag = true;
              m_tag.Add(c);
            }
          }
          else
          {
            absorb = true;
          }
        }
        else
        {
          absorb = true;
        }

        if (absorb)
        {
          withinTag = true;
          m_data.Add(c);
        }
      }
      else
      {
        tagAbsorb = false;
      }

      if (m_nodeType == XmlNodeType.Text)
      {
        // A text run stops before the next '<', which stays in the stream to start the next Read.
        c = (char)reader.Peek();
        if (c == '<') break;
      }
    }

    // Names are compared in lower case. The special kinds below never enter the chain, so their
    // end tags find no open match.
    tag = Tag.ToLower();
    if (tag == "!doctype") m_nodeType = XmlNodeType.DocumentType;
    else if (tag.StartsWith("!--")) m_nodeType = XmlNodeType.Comment;
    else if (tag == "meta")      m_nodeType = XmlNodeType.Metadata;
    else if (tag == "script")    m_nodeType = XmlNodeType.Script;

    if (m_nodeType == XmlNodeType.Element) add(tag);
    if (m_nodeType == XmlNodeType.EndElement) del(tag);

    // False only when the stream ends before any character is taken; a token cut short by the end
    // is still returned.
    return m_nodeType != XmlNodeType.None;
  }

  //-----
  public void Close()
  {
    m_reader.Close();
  }

  //-----
  private void add(string tag)
  {
    // Every element, recognised or not, becomes the child of the current one.
    XmlNode node = new XmlNode(tag);
    node.Parent = m_node;
    m_node      = node;
    if (tag == "html") node.Node         = NODE.HTML;
    else if (tag == "head") node.Node    = NODE.HEAD;
    else if (tag == "body") node.Node    = NODE.BODY;
    else if (tag == "title") node.Node   = NODE.TITLE;
    else if (tag == "table")
    { 
      node.Node = NODE.TABLE;
      // Opening a table saves the enclosing counters on its node and restarts counting, so a
      // nested table numbers its own rows from 1.
      node.Row    = m_row;
      node.Column = m_column;
      m_row     = 0;
      m_column  = 0;
    }
    else if (tag == "tr")
    { 
      node.Node = NODE.LINE;
      m_row     = m_row + 1;
      m_column  = 0;
    }
    else if (tag == "td")
    {
      node.Node = NODE.COLUMN;
      m_column  = m_column + 1;
    }

    // Only recognised kinds reach listeners, with counters already updated; for example, the third
    // cell of the second row reports row 2, column 3.
    if (node.Node != NODE.NONE)
    {
      raise_NodeEnter(node, m_row, m_column);
    }
  }

  //-----
  private void del(string tag)
  {
    // Closes the nearest open element with this tag and every element opened inside it, innermost
    // first, so </tr> also closes a td left open. An end tag with no open match is ignored.
    XmlNode node = m_node;
    while (node != null)
    {
      if (node.Tag == tag)
      {
        while (m_node != node.Parent) 
        {
          if (m_node.Node != NODE.NONE)
          {
            raise_NodeLeave(m_node, m_row, m_column);
            if (m_node.Node == NODE.TABLE)
            {
              // A closed table gives back the row and column of the table it sits in; a following
              // table numbers its rows from 1 again, as opening a table restarts the counting.
              m_row    = m_node.Row;
              m_column = m_node.Column;
            }
          }
          m_node = m_node.Parent;
        }
        break;
      }
      node = node.Parent;
    }
  }
}
