using System;

namespace TeklaClient.Exceptions
{
    /// <summary>
    /// Thrown when an export is aborted.
    /// </summary>
    public class BeAbortException : Exception
    {
        public BeAbortException(string message) : base(message)
        {
        }
    }
}
