using System;

namespace Velroren.AvocetVM.Client.Shell {
    /// <summary>
    /// Generic Avocet framework client shell exception
    /// </summary>
    public class ShellException : Exception {

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="message"> text description of what happened</param>
        public ShellException(String message) : base(message) { }
    }
}
