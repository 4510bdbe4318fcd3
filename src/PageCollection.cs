using System;
using System.Collections.ObjectModel;
using VallaVan.Exceptions;
using VallaVan.Pages;

namespace VallaVan
{
    /// <summary>
    /// Ordered list of wizard pages, which can also be searched by page GUID
    /// <see cref="PageInformation.Id"/>
    /// </summary>
    public class PageCollection : Collection<BasePage>
    {
        #region Public Properties

        /// <summary>
        /// Get page by its GUID
        /// </summary>
        /// <param name="key">GUID of the page</param>
        /// <exception cref="PageNotFoundException">No page in the list has this GUID</exception>
        public BasePage this[Guid key]
        {
            get
            {
                int index = IndexOf(key);
                if (index < 0)
                {
                    throw new PageNotFoundException(new PageInformation(key, string.Empty), this,
                        "Page not found in list of pages");
                }
                return this[index];
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Try to find page by specified GUID. Empty GUID is never searched
        /// </summary>
        /// <param name="key">GUID of the page</param>
        /// <returns>True if the list contains page with this GUID</returns>
        public bool Contains(Guid key)
        {
            return IndexOf(key) >= 0;
        }

        /// <summary>
        /// Remove page by specified GUID. Empty GUID is never searched
        /// </summary>
        /// <param name="key">GUID of the page</param>
        /// <returns>True if page was found and removed</returns>
        public bool Remove(Guid key)
        {
            int index = IndexOf(key);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Index of the page with specified GUID, or -1 when there is none or the GUID is empty
        /// </summary>
        private int IndexOf(Guid key)
        {
            if (key.Equals(Guid.Empty))
            {
                return -1;
            }
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Information.Id.Equals(key))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
    }
}
