using System;

namespace VallaVan
{
    /// <summary>
    /// Represen container with basic information about page item
    /// </summary>
    public class PageInformation
    {
        /// <summary>
        /// Page GUID from init xml stream or file
        /// </summary>
        private Guid id = Guid.Empty;
        /// <summary>
        /// Page name from init xml stream or file
        /// </summary>
        private string name;

        /// <summary>
        /// Create a container Page id and name
        /// </summary>
        /// <param name="id">Container value for page id<see cref="BasePage.Id"></see></param>
        /// <param name="name">Container value for page name</param>
        public PageInformation(Guid id, string name)
        {
            // The id is the key used to look the page up in the wizard's page list, so it must
            // match the Id of a page that was added.
            this.id = id;
            this.name = name;
        }

        /// <summary>
        /// Page identification as GUID. Read from init xml file
        /// </summary>
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Page name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Used for diagnostics, for example in exception messages; the format is "ID={guid}
        /// NAME={name}".
        /// </summary>
        public override string ToString()
        {
            return string.Format("ID={0} NAME={1}", id, name);
        }
    }
}
