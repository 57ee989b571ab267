using System.Collections.Generic;
using System.Text;
using System;

namespace Velroren.AvocetVM.Utilities
{
    //-------------------------------------------------------------------------

    /// <summary>
    /// 
    /// The <see cref="CodeWriter"/> class provides a convenient method
    /// to write out a sequence of strings to create program code, with
    /// support for indenting and unindenting.
    /// 
    /// </summary>

    public class CodeWriter
    {
        ///////////////////////////////////////////////////////////////////////

        #region Constructors

        ///////////////////////////////////////////////////////////////////////

        /// <summary>
        /// 
        /// Constructor for <see cref="CodeWriter"/> objects with an
        /// initial empty value.
        /// 
        /// </summary>

        public CodeWriter() : this( null )
        {
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Constructor for <see cref="CodeWriter"/> objects with a given
        /// initial value.
        /// 
        /// </summary>

        public CodeWriter( string value )
        {
            // A null value starts empty; the indent always starts at zero.
            _Reset( value );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Resets the <see cref="CodeWriter"/> value to empty string.
        /// 
        /// </summary>

        public void Reset()
        {
            _Reset( null );
        }

        ///////////////////////////////////////////////////////////////////////

        #endregion // Constructors

        ///////////////////////////////////////////////////////////////////////

        #region Public Methods

        ///////////////////////////////////////////////////////////////////////

        /// <summary>
        /// 
        /// Resets the <see cref="CodeWriter"/> internal value to a given
        /// string value (or empty string if null is passed) and reset the
        /// indent level.
        /// 
        /// </summary>
        /// <param name="value">
        /// The string value with which to initialize the
        /// <see cref="CodeWriter"/> object.
        /// </param>

        private void _Reset( string value )
        {
            if ( value == null )
                _sb = new StringBuilder();
            else
                _sb = new StringBuilder( value );

            _indent = 0;
            // The tab string is kept in step with the indent so appends need no recomputation.
            _tabString = String.Empty;
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Returns the internal string form of the <see cref="CodeWriter"/>
        /// object.  Normally you would call this to produce the final code
        /// string in the code generator interface.
        /// 
        /// </summary>
        /// <returns>
        /// The internal <see cref="CodeWriter"/> value.
        /// </returns>

        public override string ToString()
        {
            return _sb.ToString();
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends a tab to the string (no newline) if index level is greater than 0.
        /// 
        /// </summary>

        public void AppendIndent()
        {
            // Appends the current tabs even at level zero, where the tab string is empty.
            _sb.Append( _tabString );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends a newline to the string.
        /// 
        /// </summary>

        public void AppendLine()
        {
            // Uses the platform newline, so output differs between Windows and Unix-style hosts.
            _AppendNewline();
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends a newline to the string.
        /// 
        /// </summary>

        public void AppendNewline()
        {
            _AppendNewline();
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends a newline to the string.
        /// 
        /// </summary>

        private void _AppendNewline()
        {
            _sb.Append( Environment.NewLine );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends the given string to the <see cref="CodeWriter"/>.
        /// Does not append an indent.
        /// 
        /// </summary>
        /// <param name="text">
        /// The string to append.
        /// </param>

        public void AppendRaw( string text )
        {
            _sb.Append( text );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends the given string to the <see cref="CodeWriter"/>.
        /// 
        /// </summary>
        /// <param name="text">
        /// The string to append.
        /// </param>

        public void Append( string text )
        {
            // Indents only the start of this text; newlines inside the text are not followed by
            // tabs.
            if ( _indent > 0 )
                _sb.Append( _tabString );

            _sb.Append( text );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends the given string to the <see cref="CodeWriter"/>.
        /// 
        /// </summary>
        /// <param name="text">
        /// The string to append.
        /// </param>

        public void AppendFormat( string text, object arg0 )
        {
            if ( _indent > 0 )
                _sb.Append( _tabString );

            _sb.AppendFormat( text, arg0 );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends the given string to the <see cref="CodeWriter"/>.
        /// 
        /// </summary>
        /// <param name="text">
        /// The string to append.
        /// </param>

        public void AppendFormat( string text, object arg0, object arg1 )
        {
            if ( _indent > 0 )
                _sb.Append( _tabString );

            _sb.AppendFormat( text, arg0, arg1 );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends the given string to the <see cref="CodeWriter"/>.
        /// 
        /// </summary>
        /// <param name="text">
        /// The string to append.
        /// </param>

        public void AppendFormat( string text, object arg0, object arg1,
            object arg2 )
        {
            if ( _indent > 0 )
                _sb.Append( _tabString );

            _sb.AppendFormat( text, arg0, arg1, arg2 );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends the given string to the <see cref="CodeWriter"/>.
        /// 
        /// </summary>
        /// <param name="text">
        /// The string to append.
        /// </param>

        public void AppendFormat( string text, params object[] args )
        {
            if ( _indent > 0 )
                _sb.Append( _tabString );

            _sb.AppendFormat( text, args );
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Appends the given string to the <see cref="CodeWriter"/>.
        /// 
        /// </summary>
        /// <param name="text">
        /// The string to append.
        /// </param>

        public void AppendLine( string text )
        {
            if ( _indent > 0 )
                _sb.Append( _tabString );

            // StringBuilder.AppendLine also uses the platform newline, matching AppendNewline.
            _sb.AppendLine( text );
        }
        
        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Gets or sets the indent level.
        /// 
        /// </summary>

        public int Indent
        {
            get => _indent;
            set
            {
                // Zero and negative levels both reset to no indent, e.g. -2 reads back as 0.
                if ( value <= 0 )
                {
                    _indent = 0;
                    _tabString = String.Empty;
                }
                else
                {
                    _indent = value;
                    // One tab per level, e.g. level 3 gives three tab characters.
                    _tabString = new string( _tab, _indent );
                }
            }
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Converts the given string to pascal case, starting the new first
        /// letter with a capital letter, trimming whitespace between
        /// text items, forcing the first letter after whitespace to upper
        /// case in the output string, and forcing the remaining letters
        /// to lower case.
        /// 
        /// </summary>
        /// <param name="input">
        /// The input string to convert.
        /// </param>
        /// <returns>
        /// The string converted to pascal case.
        /// </returns>

        public static string PascalCase( string input )
        {
            // Somewhat less sophisticated since we don't have the newer language
            // version, but essentially we begin building the output string
            // and just transform it as we're processing, extracting what we
            // need from the input string when a character is added based on
            // what state we're in.

            List<char> outContents = new List<char>( input.Length );

            // Throws NullReferenceException for null input; an empty string returns an empty
            // string.
            char[] inContents = input.ToCharArray();

            bool startIsUpper = true;

            foreach ( char c in inContents )
            {
                // Spaces and underscores are dropped and mark the next letter for upper case, e.g.
                // "stop_data id" becomes "StopDataId".
                if ( c == ' ' || c == '_' )
                    startIsUpper = true;
                else
                {
                    if ( startIsUpper )
                    {
                        outContents.Add( char.ToUpper( c ) );
                        startIsUpper = false;
                    }
                    else
                    {
                        // Other letters are forced to lower case, so "HTTPClient" becomes
                        // "Httpclient".
                        outContents.Add( char.ToLower( c ) );
                    }
                }
            }

            string newName = new string( outContents.ToArray() );

            return newName;
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// 
        /// Converts the given string to camel case, starting the new first
        /// letter with a lower letter, trimming whitespace between
        /// text items, forcing the first letter after whitespace to upper
        /// case in the output string, and forcing the remaining letters
        /// to lower case.
        /// 
        /// </summary>
        /// <param name="input">
        /// The input string to convert.
        /// </param>
        /// <returns>
        /// The string converted to camel case.
        /// </returns>

        public static string CamelCase( string input )
        {
            // Somewhat less sophisticated since we don't have the newer language
            // version, but essentially we begin building the output string
            // and just transform it as we're processing, extracting what we
            // need from the input string when a character is added based on
            // what state we're in.

            List<char> outContents = new List<char>( input.Length );

            char[] inContents = input.ToCharArray();

            // Starts lower, so "stop_data id" becomes "stopDataId"; a leading separator still
            // upper-cases the first letter, e.g. "_abc" gives "Abc".
            bool startIsUpper = false;

            foreach ( char c in inContents )
            {
                if ( c == ' ' || c == '_' )
                    startIsUpper = true;
                else
                {
                    if ( startIsUpper )
                    {
                        outContents.Add( char.ToUpper( c ) );
                        startIsUpper = false;
                    }
                    else
                    {
                        outContents.Add( char.ToLower( c ) );
                    }
                }
            }

            string newName = new string( outContents.ToArray() );

            return newName;
        }

        ///////////////////////////////////////////////////////////////////////

        #endregion // Public Methods

        ///////////////////////////////////////////////////////////////////////

        #region Private Data

        ///////////////////////////////////////////////////////////////////////

        private StringBuilder _sb;

        private int _indent;

        private const char _tab = '\t';

        private string _tabString;

        ///////////////////////////////////////////////////////////////////////

        #endregion // Private Data
    }
}
