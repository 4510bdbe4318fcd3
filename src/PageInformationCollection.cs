using System.Collections.ObjectModel;

namespace VallaVan
{
    /// <summary>
    /// List of information about back or next pages of a page
    /// <see cref="Pages.BasePage.BackPages"/>
    /// <see cref="Pages.BasePage.NextPages"/>
    /// </summary>
    public class PageInformationCollection : Collection<PageInformation>
    {
    }
}
