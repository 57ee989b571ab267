/*
 * Describes one screen by its full name and class name, with optional details about its form base,
 * items, transaction types, configuration, description and any exception text from creating it. It
 * also provides a static comparer that orders screens by full name.
 */
using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Screens
{
    public class ScreenInfo
    {
        private string _fullName;
        private string _className;
        private string _formBase;
        private List<string> _items = new List<string>();
        private List<string> _transactionTypes = new List<string>();
        private string _screenConfig;
        private string _description;
        private string _creationException;

        /// <summary>
        /// Short form: the item and transaction type lists start empty, and all other details stay
        /// null.
        /// </summary>
        public ScreenInfo(string fullName, string className)
        {
            _fullName = fullName;
            _className = className;
        }

        public ScreenInfo(string fullName, string className, string formBase, 
            List<string> items, List<string> transactionTypes, string screenConfig, string description,
            string creationException)
        {
            _fullName = fullName;
            _className = className;
            _formBase = formBase;
            // The lists are stored as given and may be null here, unlike the short constructor.
            _items = items;
            _transactionTypes = transactionTypes;
            _screenConfig = screenConfig;
            _description = description;
            _creationException = creationException;
        }

        public string FullName
        {
            get { return _fullName; }
        }

        public string ClassName
        {
            get { return _className; }
        }

        public string FormBase
        {
            get { return _formBase; }
        }

        public List<string> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public List<string> TransactionTypes
        {
            get { return _transactionTypes; }
            set { _transactionTypes = value; }
        }

        public string ScreenConfig
        {
            get { return _screenConfig; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string CreationException
        {
            get { return _creationException; }
        }

        /// <summary>
        /// Usable as a Comparison for List.Sort. A null sorts before any screen and two nulls
        /// compare equal; otherwise the full names are compared with culture-sensitive string
        /// comparison, which throws if x has a null FullName.
        /// </summary>
        public static int CompareScreenInfos(ScreenInfo x, ScreenInfo y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }
            if (y == null)
            {
                return 1;
            }
            return x.FullName.CompareTo(y.FullName);
        }
    }
}
