using System;

namespace VallaVan.Exceptions
{
    /// <summary>
    /// This exception is thrown when with adding page to Wizard without in initialize
    /// </summary>
    public class InitException : BaseException
    {
        /// <summary>
        /// Page that was being set up when the failure happened; may be null if the caller had
        /// none.
        /// </summary>
        private readonly Pages.BasePage page;

        public Pages.BasePage Page
        {
            get { return page; }
        }

        public InitException(Pages.BasePage page, string message) : base(message)
        {
            this.page = page;
        }

        public InitException(Pages.BasePage page, string message, Exception innerException) : base(message, innerException)
        {
            this.page = page;
        }
    }
}
