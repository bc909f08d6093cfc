namespace Facebook.Unity
{

    using System.Collections.Generic;

    /// <summary>
    /// Interface for app link results.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the url.
        /// </summary>
        /// <value>The url.</value>
        string Url { get; }

        /// <summary>
        /// Gets the target URL.
        /// </summary>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the referer data.
        /// </summary>
        string Ref { get; }

        /// <summary>
        /// Gets the extras.
        /// </summary>
        /// <value>The extras.</value>
        IDictionary<string, object> Extras { get; }
    }
		
	/// <summary>
    /// Interface for app request results.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the request ID.
        /// </summary>
        /// <value>The request ID.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets the to field.
        /// </summary>
        /// <value>The to.</value>
        IEnumerable<string> To { get; }
    }
}
