using System;

namespace Facebook.Unity
{

    /// <summary>
    /// HTTP method enum.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// GET is declared first, so it is 0 and the default for an unset HttpMethod.
        /// </summary>
        GET, POST, DELETE
    }

    /// <summary>
    /// Hide unity delegate.
    /// Invoke this when game is paused or not paused.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);

    /// <summary>
    /// Delegate called after a result comes back from the Facebook SDK.
    /// </summary>
    /// <typeparam name="T">IResult</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
