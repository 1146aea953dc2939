/*
 * Exception for XML parse errors. It appends the line and column to the message, as in "msg. At
 * (3,7)", and also exposes them as read-only properties.
 */
using System;

namespace Mono.Xml {
        internal class SmallXmlParserException : SystemException { public SmallXmlParserException (string msg, int line, int column) : base (String.Format ("{0}. At ({1},{2})", msg, line, column))
                {
                        this.line = line;
                        this.column = column;
                }

                int line;
                int column;

                public int Line {
                        get {
                                return line;
                        }
                }

                public int Column {
                        get {
                                return column;
                        }
                }
        }
}
