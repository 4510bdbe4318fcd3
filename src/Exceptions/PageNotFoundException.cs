/*
 * Carries the page information and page collection involved when a page could not be found,
 * alongside the message, so a handler can inspect both.
 */
using System;

namespace VallaVan.Exceptions
{
    public class PageNotFoundException : BaseException
    {
        #region Getter
        private readonly PageInformation information;
        public PageInformation Information
        {
            get { return information; }
        }
        private readonly PageCollection collection;
        public PageCollection Collection
        {
            get { return collection; }
        }
        #endregion

        #region Constructors
        public PageNotFoundException(PageInformation information, PageCollection collection, string message)
            : base(message)
        {
            this.information = information;
            this.collection = collection;
        }
        /// <summary>
        /// Like the constructor above, stores both references as given, without null checks, and
        /// also passes the causing exception to the base class.
        /// </summary>
        public PageNotFoundException(PageInformation information, PageCollection collection, string message, Exception innerException)
            : base(message, innerException)
        {
            this.information = information;
            this.collection = collection;
        }
        #endregion
    }
}
