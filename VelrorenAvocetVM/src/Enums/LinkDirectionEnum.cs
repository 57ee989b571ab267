/*
 * Two link direction codes, a helper that swaps one for the other, and a check that accepts either
 * regardless of case or surrounding spaces.
 */
using System;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Enums
{
    /// <summary>
    /// For link metadata: The link can be constained by the direction.
    /// </summary>
    public class LinkDirectionEnum
    {
        public const string From = "FROM";
        public const string To = "TO";

        /// <summary>
        /// Matching is exact and case-sensitive: "from", a blank or null all reach the default
        /// branch and throw UnhandledCaseException.
        /// </summary>
        public static string GetOppositeDirection(string linkDirection)
        {
            switch (linkDirection)
            {
                case From:
                    return To;
                case To:
                    return From;
                default:
                    throw new UnhandledCaseException(linkDirection);
            }
        }

        public static bool ValidLinkDirection(string linkDirection)
        {
            bool result = false;

            // Upper-casing and trimming first means " to " passes here although
            // GetOppositeDirection rejects it. A null argument throws NullReferenceException.
            string upperLink = linkDirection.ToUpper().Trim();
            if (upperLink == To || upperLink == From)
            {
                result = true;
            }

            return result;
        }
    }
}
