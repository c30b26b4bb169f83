/*
 * Gives keyed access to the tags of one XML file and reopens the file on every call. The GetValue
 * overloads stream through the file with XmlReader and return "" on any miss or error. SetValue
 * loads the whole document, changes the first direct child of the root with the given name and
 * saves. When nothing was changed it falls through to AppendValue, which adds the element as the
 * root's last child, first writing an empty root document if the file is absent. Errors on the
 * writing path are logged through DebugLog and turned into return values instead of exceptions.
 */
using System;

using System.IO;

using System.Xml;

namespace BriveNex
{
    /// <summary>
    /// Reads and writes the text of single tags directly under the &lt;VelsaRex&gt; root of one XML
    /// file. Every call reopens the file, so there is no cached state between calls.
    /// </summary>
    class XmlSupport
    {
        string _xml_file = null;
        /// <summary>
        /// SetValue looks the root up by this name; when a file's root has another name that lookup
        /// fails, and the value is appended under whatever root the file has.
        /// </summary>
        string _MAIN_NODE_XML = "VelsaRex";

        public XmlSupport(string filename)
        {
            _xml_file = filename;
        }

        /// <summary>
        /// Matches the name at any depth and returns the first text node read after the first
        /// matching start tag. Example: "&lt;printer_baudrate&gt;115200&lt;/printer_baudrate&gt;"
        /// gives "115200". Whitespace-only or CDATA content is not a Text node, so the end tag is
        /// reached first and "" is returned; a missing file, a malformed document or an absent tag
        /// also gives "".
        /// </summary>
        public string GetValue(string element)
        {
            XmlReader reader = null;

            string r = "";

            try
            {
                reader = XmlReader.Create(_xml_file);

                bool element_ok = false;

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.
                            if (reader.Name == element)
                            {
                                element_ok = true;
                                // A self-closing element has no end element and no text.
                                if (reader.IsEmptyElement)
                                {
                                    reader.Close();
                                    return "";
                                }
                            }
                            break;
                        case XmlNodeType.Text:
                            // element_ok stays set after the match, so with nested content the
                            // first text found, even inside a child element, is returned.
                            if (element_ok == true)
                            {
                                r = reader.Value;
                                try
                                {
                                    reader.Close();
                                    reader = null;
                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                }
                                catch 
                                {
                                }
                                return r;
                            }
                            break;
                        // Reached when the matched element closes with no text before it, as in
                        // "<a></a>".
                        case XmlNodeType.EndElement:
                            if (element_ok == true)
                            {
                                try
                                {
                                    reader.Close();
                                    reader = null;
                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                }
                                catch
                                {
                                }
                                return "";
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached when the tag is absent or reading failed; the reader is closed if one was
            // opened, and "" is returned.
            try
            {
                if (reader != null) { reader.Close(); }
                reader = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
            }


            return "";
        }

        /// <summary>
        /// Like GetValue(element), but only inside the first element named parent: the text of the
        /// first element with this name within it, or "" when there is none.
        /// </summary>
        public string GetValue(string element, string parent)
        {
            string r = "";

            try
            {
                using (XmlReader reader = XmlReader.Create(_xml_file))
                {
                    if (reader.ReadToFollowing(parent))
                    {
                        using (XmlReader inner = reader.ReadSubtree())
                        {
                            if (inner.ReadToFollowing(element) && !inner.IsEmptyElement)
                            {
                                // Moves to the first child node; only a Text node is taken, so
                                // whitespace-only content, a comment or a child element leaves the
                                // result as "".
                                inner.Read();
                                if (inner.NodeType == XmlNodeType.Text)
                                {
                                    r = inner.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                r = "";
            }

            return r;
        }

        /// <summary>
        /// A null value returns true without touching the file. Only direct children of the root
        /// are searched, only the first match is changed, and the file is saved right after that
        /// change.
        /// </summary>
        public bool SetValue(string element, string value)
        {
            FileStream fs = null;
            XmlDocument doc = null;
            XmlNode appSettingsNode = null;

            bool node_found = false;

            if (value == null)
            {
                return true;
            }

            try
            {
                // The using block closes the stream before doc.Save writes to the same path, so
                // the file is not held open while it is rewritten.
                using (fs = new FileStream(_xml_file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    doc = new XmlDocument();
                    doc.Load(fs);
                }
                try
                {
                    fs = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception ex)
                {
                    DebugLog.Write("SetValue()  fs = null  - Error: " + ex.Message);
                }

                // Null when the root has another name; the foreach below then throws, and the
                // catch turns that into an append.
                appSettingsNode = doc.SelectSingleNode(_MAIN_NODE_XML);

                // Now we can access all sub nodes in this DS we're interested in...
                foreach (XmlNode n in appSettingsNode)
                {
                    // Select the node containing the text we want to change

                    if (n.Name == element)
                    {
                        node_found = true;
                        n.InnerText = value;

                        doc.Save(_xml_file);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception here, including one from doc.Save after a match, clears
                // node_found, so control goes on to AppendValue.
                DebugLog.Write("SetValue()  search element -  Error: " + ex.Message);
                node_found = false;
            }

            try
            {
                appSettingsNode = null;
                doc = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                DebugLog.Write("SetValue()  appSettingsNode = null -  Error: " + ex.Message);
            }

            if (node_found == false)
            {
                return AppendValue(element, value);
            }

            return true;
        }

        /// <summary>
        /// Adds a new element with the given text as the root's last child and saves the whole
        /// document; any load, name or save error gives false. A root with no children works too:
        /// InsertAfter with a null reference node inserts at the start of the empty child list.
        /// </summary>
        private bool AppendValue(string element, string value)
        {
            FileStream fs = null;

            XmlDocument doc = null;
            XmlElement appendElem = null;
            XmlNode rootNode = null;

            // A missing file is first written as a declaration plus an empty root; a failure there
            // is ignored and shows up as a load error below.
            if (!File.Exists(_xml_file))
            {
                try
                {
                    StreamWriter file = null;

                    using (file = new StreamWriter(_xml_file))
                    {
                        _xml_head(ref file);
                        _xml_tail(ref file);
                        file.Flush();
                    }

                    file.Dispose();
                }
                catch (Exception)
                {
                }
            }

            try
            {
                using (fs = new FileStream(_xml_file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    doc = new XmlDocument();
                    doc.Load(fs);
                }
                try
                {
                    fs = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception ex)
                {
                    DebugLog.Write("AppendValue()  fs = null  - Error: " + ex.Message);
                }

                // CreateElement throws for a name that is not a valid XML name, such as one
                // containing a space, which ends in the catch and a false result.
                appendElem = doc.CreateElement(element);
                appendElem.InnerText = value;
                rootNode = doc.DocumentElement;
                rootNode.InsertAfter(appendElem, rootNode.LastChild);
                doc.Save(_xml_file);

                rootNode = null;
                appendElem = null;
                doc = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                DebugLog.Write("AppendValue()  close 1 file and free objects -  Error: " + ex.Message);
                try
                {
                    rootNode = null;
                    appendElem = null;
                    doc = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception ex3)
                {
                    DebugLog.Write("AppendValue()  close 2 file and free objects -  Error: " + ex3.Message);
                }

                return false;
            }

            return true;
        }



        //file manager

        private void _xml_head(ref StreamWriter file)
        {
            // Writes only the declaration and the root start tag, without the version element that
            // the settings class adds to a new file.
            file.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            file.WriteLine("<VelsaRex>");
        }

        private void _xml_tail(ref StreamWriter file)
        {
            file.WriteLine("</VelsaRex>");
        }

    }
}
