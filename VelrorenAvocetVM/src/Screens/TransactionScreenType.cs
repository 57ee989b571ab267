/*
 * Represents a transaction screen type as one of four shared instances. The private constructor
 * stops any other instances from being made, so values can be compared by reference. ToValue maps
 * an exact, case-sensitive name to its instance and returns null for any other string, null
 * included.
 */
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens
{
    public class TransactionScreenType
    {
        public static readonly TransactionScreenType SINGLE = new TransactionScreenType("single");
        public static readonly TransactionScreenType MULTI = new TransactionScreenType("multi");
        public static readonly TransactionScreenType PARENTCHILD = new TransactionScreenType("parentchild");
        public static readonly TransactionScreenType PROCESS = new TransactionScreenType("process");

        /// <summary>
        /// A switch case needs compile-time constants, so these duplicate the instance names and
        /// must stay in step with them.
        /// </summary>
        private const string _SINGLE = "single";
        private const string _MULTI = "multi";
        private const string _PARENTCHILD = "parentchild";
        private const string _PROCESS = "process";

        private TransactionScreenType(string name)
        {
            this.Name = name;
        }

        public string Name
        {
            get;
            private set;
        }

        public static TransactionScreenType ToValue(string name)
        {
            switch (name)
            {
                case _SINGLE:
                    return TransactionScreenType.SINGLE;
                case _MULTI:
                    return TransactionScreenType.MULTI;
                case _PARENTCHILD:
                    return TransactionScreenType.PARENTCHILD;
                case _PROCESS:
                    return TransactionScreenType.PROCESS;
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
