/*
 * Exception that carries a page and a page collection besides its message and optional inner
 * cause. The constructors store both references as given, with no null check, and the properties
 * expose them read-only.
 */
using System;
using VallaVan.Pages;

namespace VallaVan.Exceptions
{
    public class PageInsertException : BaseException
    {
        #region Private fields

        /// <summary>
        /// Readonly, so the page and collection stay fixed once the exception is built.
        /// </summary>
        private readonly BasePage page;
        private readonly PageCollection collection;

        #endregion

        #region Public Properties

        public BasePage Page
        {
            get { return page; }
        }

        public PageCollection Collection
        {
            get { return collection; }
        }

        #endregion

        #region Constructors

        public PageInsertException(BasePage page, PageCollection collection, string message) : base(message)
        {
            this.page = page;
            this.collection = collection;
        }

        public PageInsertException(BasePage page, PageCollection collection, string message, Exception innerException)
            : base(message, innerException)
        {
            this.page = page;
            this.collection = collection;
        }

        #endregion
    }
}
