using System;

namespace BRANODEX
{
    /// <summary>
    /// Represents all kinds of exceptions thrown by a web service
    /// </summary>
    public class ServiceException : ApplicationException
    {
        /// <summary>
        /// Derives from ApplicationException, so handlers catching ApplicationException also catch
        /// it.
        /// </summary>
        public ServiceException(string message) : base(message)
        {
        }

        public ServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
