/*
 * Exception type derived from IOException, offering only the standard message and inner-exception
 * constructors.
 */
using System;
using PEX2.Resources;

namespace PEX2.Classes {
    [Serializable]
    internal class ConflictOnDaliException : System.IO.IOException {
        public ConflictOnDaliException() { }

        public ConflictOnDaliException(string message) : base(message) { }

        public ConflictOnDaliException(string message, Exception innerException) : base(message, innerException) { }     
    }
}
