// Parses XML text into a System.Security.SecurityElement tree, read with System.Xml.
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    /// <summary>
    /// Attribute values and text are stored escaped, so SecurityElement.Attribute and Text give
    /// them back as written. Malformed XML throws SmallXmlParserException with line and column.
    /// </summary>
    public class SecurityParser
    {
        /// <summary>
        /// The top element of the last parse, cleared at the start of each LoadXml.
        /// </summary>
        private SecurityElement root;

        public void LoadXml(string xml)
        {
            root = null;
            // Open elements, innermost on top: the top is the parent of the next element and the
            // owner of any text read.
            Stack<SecurityElement> stack = new Stack<SecurityElement>();
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                SecurityElement element = new SecurityElement(reader.Name);
                                // Read before walking the attributes, since the reader then sits
                                // on an attribute node and no longer reports the element's
                                // emptiness.
                                bool empty = reader.IsEmptyElement;
                                while (reader.MoveToNextAttribute())
                                {
                                    element.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
                                }
                                if (stack.Count > 0)
                                {
                                    stack.Peek().AddChild(element);
                                }
                                else
                                {
                                    root = element;
                                }
                                // A self-closing element gets no EndElement node, so pushing it
                                // would leave the stack out of step with the pops.
                                if (!empty)
                                {
                                    stack.Push(element);
                                }
                                break;
                            case XmlNodeType.EndElement:
                                stack.Pop();
                                break;
                            case XmlNodeType.Text:
                            case XmlNodeType.CDATA:
                                SecurityElement current = stack.Peek();
                                // Text and CDATA runs add to the element's existing text, so
                                // "a<![CDATA[b]]>" gives one text "ab".
                                current.Text = SecurityElement.Escape(current.Text + reader.Value);
                                break;
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // The message loses its final period and keeps the reader's line and column.
                throw new SmallXmlParserException(e.Message.TrimEnd('.'), e.LineNumber, e.LinePosition);
            }
        }

        public SecurityElement ToXml()
        {
            // Null until a LoadXml call has read an element.
            return root;
        }
    }
}
