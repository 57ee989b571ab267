/*
 * Parses AXL path text into ChunkModel objects and finds single AXL statements inside larger text.
 * GetNextChunk is called repeatedly with a shared index, and each call reads one '/'-separated
 * segment. It hands '{...}' to GetOptionsAndColumns and '[...]' to GetExpressions, which use small
 * scanners that all advance the same ref index. Names such as item types, columns, options and
 * properties come out upper-case, while literal and option values keep their case. Malformed
 * filters or options raise InvalidSyntaxException with the index where scanning stopped.
 * GetNextAxlStart, GetCurrentAxl and GetAxlEnd treat ';' as a statement separator, '#' as the
 * start of a line comment and single quotes as literal delimiters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Velroren.AvocetVM.Axl
{
    #region AxlParserUtils

    public static class AxlParserUtils
    {
        /// <summary>
        /// Reads one segment of a '/'-separated path starting at i and fills currChunk, creating it
        /// on the first non-separator character when the caller passes null. Returns false only
        /// when i is already past the end; otherwise it returns true, with i just after the '/'
        /// that ended the segment or past the end of str. Example: '/A//B' gives chunk A with
        /// AttachedToRoot false, then chunk B with AttachedToRoot true on the next call, because
        /// the first call consumed the slash before B's own.
        /// </summary>
        public static bool GetNextChunk(string str, ref int i, ref ChunkModel currChunk)
        {
            if (i >= str.Length)
                return false;

            string key = null;
            // Set when a separator '/' directly follows another '/', so a doubled slash marks the
            // next chunk as attached to the root; it is read only when the chunk is created.
            var attachedToRoot = false;
            while (i < str.Length)
            {
                char ch = str[i];
                var prevIndex = i - 1;

                // Whitespace is skipped before anything else, so it never reaches the key: 'A B'
                // becomes ItemType 'AB'.
                if (char.IsWhiteSpace(ch))
                    i++;
                else if (ch == '/')
                {
                    if (currChunk == null)
                    {
                        if (prevIndex > -1 && str[prevIndex] == '/')
                            attachedToRoot = true;
                        i++;
                    }
                    else
                    {
                        // A '/' after the chunk has started ends it; the slash is consumed so the
                        // next call begins on the following text.
                        currChunk.ItemType = key.Trim().ToUpper();
                        i++;
                        return true;
                    }
                }
                else
                {
                    if (currChunk == null)
                    {
                        // The chunk is created lazily, so leading slashes and whitespace alone
                        // produce no chunk.
                        currChunk = new ChunkModel();
                        currChunk.AttachedToRoot = attachedToRoot;
                    }

                    // Helpers start with i on the bracket and stop on the closing '}' or ']' (or a
                    // '/'), which the next branch steps over. Every other character joins the key,
                    // so text on both sides of a block, as in 'A{...}B', forms one ItemType 'AB'.
                    if (ch == '{')
                        GetOptionsAndColumns(str, ref i, currChunk);
                    else if (ch == '[')
                        GetExpressions(str, ref i, currChunk);
                    else if (ch == '}' || ch == ']')
                        i++;
                    else
                        key += str[i++].ToString();
                }
            }

            if (currChunk != null)
                currChunk.ItemType = key.Trim().ToUpper();

            // Moves i past the end so the next call returns false at once.
            i++;
            return true;
        }
        public static void GetExpressions(string str, ref int i, ChunkModel chunk)
        {
            ExpressionModel expr = null;
            while (i < str.Length)
            {
                if (str[i] == ']')
                    return;
                if (str[i] == '/')
                    return;

                // This test comes before the number branch and '.' counts as special, so '.5'
                // becomes an identifier; only a leading digit reaches GetNumber. An identifier
                // after a value opens a new expression even without '&&'.
                if (AxlParserUtils.IsLetterOrSpecial(str[i]))
                {
                    expr = new ExpressionModel() { };
                    chunk.Expressions.Add(expr);
                    var ident = GetIdentifier(str, ref i);

                    if (ident.StartsWith("@"))
                        ident = ident.Substring(1);

                    expr.PropertyType = ident == null ? ident : ident.Trim();
                }
                else if (str[i] == '\'' || str[i] == '\"')
                {
                    // A value or operator with no open expression throws with Pos at that
                    // character, as in [='x'].
                    if (expr == null)
                        throw new InvalidSyntaxException(i);

                    expr.Value = GetStringLiteral(str[i], str, ref i);
                }
                else if (str[i] == '.' || (str[i] >= '0' && str[i] <= '9'))
                {
                    if (expr == null)
                        throw new InvalidSyntaxException(i);

                    expr.Value = GetNumber(str, ref i);
                }
                else if (str[i] == '=' || str[i] == '>' || str[i] == '<' || str[i] == '!')
                {
                    if (expr == null)
                        throw new InvalidSyntaxException(i);

                    expr.Operator = GetOp(str, ref i);
                }
                else if (str[i] == '&' || str[i] == '|')
                {
                    if (expr == null)
                        throw new InvalidSyntaxException(i);

                    // The connective is consumed and not kept in ExpressionModel. Clearing expr
                    // makes the next identifier start a new expression, and a value or operator
                    // before that identifier throws.
                    GetLogicalOp(str[i], str, ref i);
                    expr = null;
                }
                else
                    i++;
            }
        }
        public static void GetOptionsAndColumns(string str, ref int i, ChunkModel chunk)
        {
            bool inParenthises = false;
            ColumnModel column = null;
            while (i < str.Length)
            {
                if (str[i] == '(')
                {
                    inParenthises = true;
                }
                else if (str[i] == ')')
                {
                    inParenthises = false;
                }
                else
                {
                    // Inside parentheses ',' is stepped over without clearing the column, so
                    // several options attach to the same column; the column also survives ')'
                    // until the next ','.
                    if (inParenthises)
                    {
                        if (AxlParserUtils.IsLetterOrSpecial(str[i]))
                        {
                            string optionName = null;
                            string optionValue = null;
                            GetOptionValuePair(str, ref i, out optionName, out optionValue);
                            // The check runs after the pair is read, so Pos points past the
                            // option: '{(a=1)}' throws at the index of ')'.
                            if (column == null)
                                throw new InvalidSyntaxException(i);
                            column.Options.Add(new OptionModel() { Name = optionName, Value = optionValue });
                            // continue skips the i++ below, because the helper already left i on
                            // the first unread character.
                            continue;
                        }
                    }
                    else
                    {
                        if (str[i] == '@')
                        {
                            column = new ColumnModel();
                            string columnName = GetIdentifier(str, ref i);
                            if (columnName.StartsWith("@"))
                                columnName = columnName.Substring(1, columnName.Length - 1);
                            column.ColumnName = columnName;

                            chunk.Columns.Add(column);
                            continue;
                        }
                        else if (IsLetterOrDigitOrSpecial(str[i]))
                        {
                            string optionName = null;
                            string optionValue = null;
                            GetOptionValuePair(str, ref i, out optionName, out optionValue);
                            chunk.Options.Add(new OptionModel() { Name = optionName, Value = optionValue });
                            continue;
                        }
                        else if (str[i] == ',')
                        {
                            // After ',' a '(' needs a new '@column' first, or its options throw.
                            column = null;
                        }
                        else if (str[i] == '/' || str[i] == '}')
                            return;
                    }
                }
                i++;
            }
        }
        /// <summary>
        /// Reads an upper-cased NAME and an optional '=' value. It stops without consuming at ')',
        /// '}', ',' or '/', so the caller sees the delimiter, and unquoted values cannot contain
        /// those characters. With no '=', optionValue stays null. Example: 'size = 10 )' gives SIZE
        /// and '10', with i on ')'.
        /// </summary>
        public static void GetOptionValuePair(string str, ref int i, out string optionName, out string optionValue)
        {
            optionValue = null;
            optionName = GetIdentifier(str, ref i);

            bool afterEqual = false;
            // An empty name means i was not on an identifier character, so nothing was consumed.
            if (string.IsNullOrEmpty(optionName))
                throw new InvalidSyntaxException(i);
            while (i < str.Length)
            {
                if (str[i] == ')' || str[i] == '}' || str[i] == ',' || str[i] == '/')
                {
                    if (!string.IsNullOrEmpty(optionValue))
                        optionValue = optionValue.Trim();
                    return;
                }
                else
                    if (str[i] == '=')
                    afterEqual = true;
                else if (afterEqual)
                {
                    if (str[i] == '\'' || str[i] == '\"')
                    {
                        // The quoted value ends the pair at once, with i just past the closing
                        // quote.
                        optionValue = GetStringLiteral(str[i], str, ref i);
                        return;
                    }
                    else
                        optionValue += str[i].ToString();
                }

                i++;
            }

            if (!string.IsNullOrEmpty(optionValue))
                optionValue = optionValue.Trim();
        }

        /// <summary>
        /// Only ASCII letters count, with '_', '*', '@', '?' and '.'; digits are excluded, so this
        /// decides which characters may start an identifier.
        /// </summary>
        public static bool IsLetterOrSpecial(char c)
        {
            return ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == '_') || (c == '*') || (c == '@') || (c == '?') || (c == '.'));
        }
        public static bool IsLetterOrDigitOrSpecial(char c)
        {
            return ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == '_') || (c == '*') || (c >= '0' && c <= '9') || (c == '@') || (c == '?') || (c == '.'));
        }
        /// <summary>
        /// Reads a literal delimited by c, skipping the opening c when i is on it and consuming the
        /// closing one. With no escape sequence, the first matching quote ends it, and the other
        /// quote kind may appear inside. The result is trimmed; an unterminated literal takes the
        /// rest of str.
        /// </summary>
        public static string GetStringLiteral(char c, string str, ref int i)
        {
            string s = "";
            if (str[i] == c)
                i++;
            while (i < str.Length)
            {
                if (str[i] == c)
                {
                    i++;
                    return s.Trim();
                }
                else
                    s += str[i++].ToString();
            }
            return s.Trim();
        }
        /// <summary>
        /// Collects a run of '=', '&lt;', '&gt;' and '!' as it is, e.g. '&gt;=' or '!=', with no
        /// check that the mix is a known operator.
        /// </summary>
        public static string GetOp(string str, ref int i)
        {
            string s = "";
            while (i < str.Length)
            {
                if (str[i] == '=' || str[i] == '<' || str[i] == '>' || str[i] == '!')
                    s += str[i++].ToString();
                else
                    return s.Trim();
            }
            return s.Trim();
        }
        /// <summary>
        /// Collects the run of c, e.g. '&amp;&amp;', then also advances past the one character that
        /// ends the run, so in '&amp;&amp; b' the space is consumed too.
        /// </summary>
        public static string GetLogicalOp(char c, string str, ref int i)
        {
            string s = "";
            while (i < str.Length)
            {
                if (str[i] == c)
                    s += str[i++].ToString();
                else
                {
                    i++;
                    return s.Trim();
                }
            }
            return s.Trim();
        }
        public static string GetIdentifier(string str, ref int i)
        {
            string s = "";
            while (i < str.Length)
            {
                if (!AxlParserUtils.IsLetterOrDigitOrSpecial(str[i]))
                    return s.Trim().ToUpper();
                else
                    s += str[i++].ToString();
            }
            return s.Trim().ToUpper();
        }
        /// <summary>
        /// Returns the run of digits and dots as text without validation, so '1.2.3' comes back
        /// whole.
        /// </summary>
        public static string GetNumber(string str, ref int i)
        {
            string s = "";
            while (i < str.Length)
            {
                if (str[i] == '.' || (str[i] >= '0' && str[i] <= '9'))
                {
                    s += str[i++].ToString();
                }
                else return s.Trim();
            }
            return s.Trim();
        }

        public static bool FitsMask(string str, string mask)
        {
            // Dots are escaped before '*' becomes '.*'; the other order would turn that dot into
            // '[.]'. The pattern is unanchored and both sides are upper-cased, so mask 'a*.txt'
            // matches 'XA1.TXTY'.
            Regex regex = new Regex(mask.ToUpper().Replace(".", "[.]").Replace("*", ".*").Replace("?", "."));
            return regex.IsMatch(str.ToUpper());
        }

        /// <summary>
        /// Return a dictionary of the public properties in the format as follows:
        ///     Key:   always all upper-case
        ///     Value: returned as is with its original case
        /// </summary>
        public static Dictionary<string, PropertyInfo> GetPropertyDictionary(Type type)
        {
            // Keys are upper-cased before Add, so two property names differing only in case make
            // Add throw ArgumentException.
            Dictionary<string, PropertyInfo> colDict = new Dictionary<string, PropertyInfo>();
            foreach (var prop in type.GetRuntimeProperties())
                colDict.Add(prop.Name.ToUpper(), prop);
            return colDict;
        }

        /// <summary>
        /// Formats an exception chain, outermost first, as lines that each start with '#', the
        /// line-comment marker the scanners below recognise. Each message line is followed by its
        /// stack trace lines, which are indented three more spaces.
        /// </summary>
        public static string GetExceptionCommentedMessage(Exception ex)
        {
            StringBuilder ret = new StringBuilder();

            if (ex != null)
            {
                //append the messages
                string strIdent = " ";
                Exception wex = ex;
                while (wex != null)
                {
                    if (!string.IsNullOrEmpty(wex.Message))
                    {
                        // Splitting on both Environment.NewLine and "\n" breaks CRLF and LF text
                        // alike; blank lines are dropped.
                        var strMessages = wex.Message.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var strMessage in strMessages)
                            ret.AppendLine("#" + strIdent + strMessage.Trim());
                    }

                    if (wex.StackTrace != null)
                    {
                        var strStackTraces = wex.StackTrace.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var strStackTrace in strStackTraces)
                            ret.AppendLine("#" + strIdent + "   " + strStackTrace.Trim());
                    }
                    wex = wex.InnerException;
                    // Each inner level adds one space, so outer message 'A' prints '# A' and its
                    // inner 'B' prints '#  B'.
                    strIdent += " ";
                }
            }

            return ret.ToString();
        }
        public static bool IsNavDefXml(string xml)
        {
            // A plain substring test with no XML parsing.
            if (xml.Contains("<ItemNavDefinition"))
                return true;
            return false;
        }

        /// <summary>
        /// True when the trimmed, lower-cased text begins with one of the listed keywords followed
        /// by whitespace: '  SELECT x' is true, while 'selection' and a bare 'select' are false.
        /// </summary>
        public static bool IsSql(string sql)
        {
            string[] sqlKeywords = { "select", "insert", "update", "delete", "alter", "create", "drop", "grant", "revoke", "exec", "execute", "rename", "set" };

            string lower = sql.ToLower();

            bool isSql = false;
            if (!string.IsNullOrEmpty(lower))
            {
                string trimmed = lower.Trim();
                foreach (string keyword in sqlKeywords)
                {
                    if (trimmed.StartsWithWord(keyword))
                        return true;
                }
            }
            return isSql;
        }
        /// <summary>
        /// Case-sensitive; word must be followed by whitespace, so 'select*' and an exact 'select'
        /// give false.
        /// </summary>
        public static bool StartsWithWord(this string str, string word)
        {
            if (string.IsNullOrEmpty(str))
                return false;

            if (str.StartsWith(word))
                if (str.Length > word.Length && char.IsWhiteSpace(str[word.Length]))
                    return true;

            return false;
        }

        public static string GetCurrentAxl(string str, int offset)
        {
            int left;
            return GetCurrentAxl(str, offset, out left);
        }

        /// <summary>
        /// Returns the statement around offset: text leftward to a boundary found by
        /// IsAxlStartsOnIndex, then rightward to ';' or '#'. left ends on the boundary index, or
        /// -1. Example: 'a;bc;d' at offset 3 gives 'bc' with left 1. Returns null with left =
        /// offset when offset lies on a '#' comment line.
        /// </summary>
        public static string GetCurrentAxl(string str, int offset, out int left)
        {
            string ret = null;
            bool isComment;

            left = offset - 1;

            if (SeekBackForLineComment(str, offset))
            {
                left = offset;
                return null;
            }

            // A plain newline is not a boundary, so a statement can span lines.
            while (!IsAxlStartsOnIndex(str, left, out isComment))
            {
                ret = str[left] + ret;
                left--;
            }

            // Example: 'x #c' at offset 4 (its length) skips the first check because the index is
            // past the end, then the walk stops on the comment line, so there is no statement.
            if (isComment)
            {
                left = offset;
                return null;
            }

            // Appends from offset up to the next ';' or '#' outside single quotes; an odd number of
            // quotes before offset means offset is inside one. When offset is past the end, nothing
            // is appended.
            bool inStringLiteral = ret != null && ret.Count(c => c == '\'') % 2 == 1;
            for (int right = offset; right < str.Length && (inStringLiteral || !IsAxlEndsOnIndex(str, right)); right++)
            {
                if (str[right] == '\'')
                    inStringLiteral = !inStringLiteral;
                ret = ret + str[right];
            }

            return ret;
        }

        /// <summary>
        /// An index is a boundary when it is before the start or past the end, holds ';' (except at
        /// index 0), or sits on a '#' comment line; the last case also sets isComment.
        /// </summary>
        private static bool IsAxlStartsOnIndex(string axl, int index, out bool isComment)
        {
            isComment = false;

            if (index < 0)
                return true;
            if (index >= axl.Length)
                return true;
            if (index > 0 && axl[index] == ';')
                return true;

            if (SeekBackForLineComment(axl, index))
            {
                isComment = true;
                return true;
            }

            // A newline that ends a commented line is a boundary without isComment, so the
            // statement starting on the next line is still returned.
            if (index > 2 && (axl[index] == '\n' || axl[index] == '\r'))
                if (SeekBackForLineComment(axl, index - 1))
                    return true;

            if (index > 2 && (axl[index] == '#'))
            {
                isComment = true;
                return true;
            }

            if (index > 2 && axl[index - 1] == '#')
                return true;
            return false;
        }

        /// <summary>
        /// Quotes are not tracked here; GetCurrentAxl skips this test while inside a literal.
        /// </summary>
        public static bool IsAxlEndsOnIndex(string axl, int index)
        {
            if (index >= axl.Length)
                return true;
            if (axl[index] == ';')
                return true;
            if (axl[index] == '#')
                return true;
            return false;
        }

        /// <summary>
        /// True when a '#' lies between index and the start of its line, including index itself;
        /// quotes are ignored. An index outside the string gives false.
        /// </summary>
        public static bool SeekBackForLineComment(string str, int index)
        {
            //by seeking back until enter or line comment

            for (int i = index; i >= 0 && i < str.Length; i--)
            {
                if ((str[i] == '\n' || str[i] == '\r'))
                    return false;
                if (str[i] == '#')
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the next statement start: the first non-whitespace character after
        /// the text start, a newline before startOffset, a ';' or the end of a comment line. Plain
        /// newlines do not count. Example: 'x;  y' from 1 gives 4. Returns -1 when none remains.
        /// </summary>
        public static int GetNextAxlStart(string text, int startOffset)
        {
            bool isLineComment;

            int index = startOffset;

            // Starting inside a comment line skips to its end.
            isLineComment = SeekBackForLineComment(text, index);

            // At the text start or just after '\n', the first non-whitespace character counts as a
            // start.
            bool hasNewLine = (startOffset == 0 || startOffset > 0 && text[startOffset - 1] == '\n');
            bool inStringLiteral = false;
            while (index < text.Length)
            {
                // A quote starts a literal only outside a '#' comment; text inside a literal is
                // skipped.
                if (inStringLiteral && text[index] == '\'')
                    inStringLiteral = false;
                else if (!isLineComment && text[index] == '\'')
                    inStringLiteral = true;
                else if (inStringLiteral)
                {
                }
                else if (isLineComment)
                {
                    if (text[index] == '\n')
                    {
                        isLineComment = false;
                        hasNewLine = true;
                    }
                }
                else if (text[index] == '#')
                {
                    isLineComment = true;
                    hasNewLine = true;
                }
                else if (text[index] == ';')
                {
                    hasNewLine = true;
                }
                else if (!char.IsWhiteSpace(text[index]) && hasNewLine)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Returns the index of the first ';' or '#' outside single quotes, or -1. Example:
        /// "a='x;y';b" from 0 gives 7. offset is taken to be outside a literal.
        /// </summary>
        public static int GetAxlEnd(string str, int offset)
        {
            bool inStringLiteral = false;
            for (; offset < str.Length; offset++)
            {
                if (inStringLiteral && str[offset] == '\'')
                    inStringLiteral = false;
                else if (str[offset] == '\'')
                    inStringLiteral = true;
                else if (!inStringLiteral && (str[offset] == '#' || str[offset] == ';'))
                {
                    return offset;
                }
            }
            return -1;
        }

        /// <summary>
        /// Example: '# note\nq;' gives 'q'. Returns null when the text holds no statement.
        /// </summary>
        public static string GetFirstAxlQuery(string str)
        {
            int index = GetNextAxlStart(str, 0);
            if (index == -1)
                return null;

            return GetCurrentAxl(str, index);
        }

    }
    #endregion

    #region ChunkModel

    /// <summary>
    /// One path segment: its upper-cased ItemType, filter expressions, columns and options. The
    /// collections are fixed per instance and report their own changes as ObservableCollections.
    /// </summary>
    [DebuggerDisplay("Type = {ItemType}")]
    public class ChunkModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Members
        private bool? _attachedToRoot;
        /// <summary>
        /// GetNextChunk leaves this at -1.
        /// </summary>
        private int linkedItemIndex = -1;
        private string _itemType = string.Empty;
        private System.Collections.ObjectModel.ObservableCollection<ExpressionModel> _expressions = new System.Collections.ObjectModel.ObservableCollection<ExpressionModel>();
        private System.Collections.ObjectModel.ObservableCollection<ColumnModel> _columns = new System.Collections.ObjectModel.ObservableCollection<ColumnModel>();
        private System.Collections.ObjectModel.ObservableCollection<OptionModel> _options = new System.Collections.ObjectModel.ObservableCollection<OptionModel>();
        #endregion

        #region Public Events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties
        public int LinkedItemIndex
        {
            get { return linkedItemIndex; }
            // Raises PropertyChanged on every set, even when the value is unchanged, unlike
            // ItemType.
            set
            {
                linkedItemIndex = value;
                NotifyPropertyChanged("LinkedItemIndex");
            }
        }
        /// <summary>
        /// Item Current Type
        /// </summary>
        public string ItemType
        {
            get { return _itemType; }
            set
            {
                if (_itemType != value)
                {
                    _itemType = value;
                    NotifyPropertyChanged("ItemType");
                }
            }
        }
        /// <summary>
        /// If TRUE, this item is a child of the root item. If FALSE, this item is a child of a link path specified in the Link attribute of the root item.
        /// </summary>
        public bool? AttachedToRoot
        {
            get { return _attachedToRoot; }
            // Raises no change notification; it is null until set, and GetNextChunk sets true or
            // false when it creates a chunk.
            set { _attachedToRoot = value; }
        }
        /// <summary>
        /// Item Expressions (Filters)
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ExpressionModel> Expressions { get { return _expressions; } }
        /// <summary>
        /// Item Columns (PropertyName ,Options)
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ColumnModel> Columns { get { return _columns; } }
        /// <summary>
        /// Item linked Options
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OptionModel> Options { get { return _options; } }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The setters pass names explicitly; CallerMemberName fills the name only when a caller
        /// omits it.
        /// </summary>
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    #endregion

    #region ColumnModel

    public class ColumnModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Members
        private System.Collections.ObjectModel.ObservableCollection<OptionModel> _options = new System.Collections.ObjectModel.ObservableCollection<OptionModel>();
        private string _columnName = string.Empty;
        #endregion

        #region Public Events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties
        /// <summary>
        /// Column Name
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
            set
            {
                if (_columnName != value)
                {
                    _columnName = value;
                    NotifyPropertyChanged("ColumnName");
                }
            }
        }
        /// <summary>
        /// Column Options
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OptionModel> Options { get { return _options; } }
        #endregion

        #region Protected Methods
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    #endregion

    #region Exceptions

    /// <summary>
    /// Error in syntax of AXL string
    /// </summary>
    public class AxlSyntaxErrorException : Exception
    {
    }

    /// <summary>
    /// Pos is the index into the parsed string where scanning stopped.
    /// </summary>
    public class InvalidSyntaxException : Exception
    {
        public InvalidSyntaxException(int pos)
        {
            this.Pos = pos;
        }

        public int Pos { get; private set; }
    }

    public class TransactionIsNotSupportedException : Exception
    {
    }

    public class MissingItemLinkException : Exception
    {
        public string ItemLink { get; set; }
    }

    public class PropertyIsNotExistsException : Exception
    {
        public string PropertyName { get; set; }
    }

    #endregion

    #region ExpressionModel

    /// <summary>
    /// One filter term. Fields start empty and stay so when the filter omits them, e.g. '[Active]'
    /// gives PropertyType ACTIVE with empty Operator and Value.
    /// </summary>
    public class ExpressionModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Members
        private string _propertyType = string.Empty;
        private string _operator = string.Empty;
        private string _value = string.Empty;
        #endregion

        #region Public Events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties
        /// <summary>
        /// PropertyType
        /// </summary>
        public string PropertyType
        {
            get { return _propertyType; }
            set
            {
                if (_propertyType != value)
                {
                    _propertyType = value;
                    NotifyPropertyChanged("PropertyType");
                }
            }
        }
        /// <summary>
        /// Operator
        /// </summary>
        public string Operator
        {
            get { return _operator; }
            set
            {
                if (_operator != value)
                {
                    _operator = value;
                    NotifyPropertyChanged("Operator");
                }
            }
        }
        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }
        #endregion

        #region Protected Methods
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    #endregion

    #region OptionModel

    /// <summary>
    /// Value defaults to empty, but GetOptionValuePair assigns null for an option without '='.
    /// </summary>
    public class OptionModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Members
        private string _name = string.Empty;
        private string _value = string.Empty;
        #endregion

        #region Public Events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties
        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }
        #endregion

        #region Protected Methods
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    #endregion
}
