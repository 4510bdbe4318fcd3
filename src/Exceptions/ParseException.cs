/*
 * Exception that keeps the XPath expression whose lookup failed; ReadFromXml wraps any seek, read
 * or query error in it and keeps the original error as the inner exception.
 */
using System;

namespace VallaVan.Exceptions
{
    public class ParseException : BaseException
    {
        private readonly string xpath;
        
        public string Xpath
        {
            get { return xpath; }
        }

        public ParseException(string xpath, string message)
            : base(message)
        {
            this.xpath = xpath;
        }

        public ParseException(string xpath, string message, Exception innerException)
            : base(message, innerException)
        {
            this.xpath = xpath;
        }
    }
}
