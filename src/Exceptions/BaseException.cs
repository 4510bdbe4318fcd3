/*
 * Common exception base for the library, carrying a message and optionally the exception that
 * caused it.
 */
using System;

namespace VallaVan.Exceptions
{
    public class BaseException : Exception
    {
        public BaseException(string message) : base(message)
        {
        }

        public BaseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
