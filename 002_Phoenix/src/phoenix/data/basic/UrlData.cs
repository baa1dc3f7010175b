using solnerex.core.data.composition;

namespace phoenix.data.basic
{
    /// The web address that a composition points to (a prompt's link, a "go to" button's page).
    public class UrlData : DataComponent
    {
        public UrlData(string url)
        {
            Url = url;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public string Url { get; private set; }
    }
}
