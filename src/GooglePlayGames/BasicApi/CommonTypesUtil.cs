namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Some internal helpers for working with the Client API classes.
    /// </summary>
    public class CommonTypesUtil
    {
        /// <summary>
        /// Determines if a given ResponseStatus is a type of success.
        ///
        /// returns true if the status is either "VALID" or "VALID_BUT_STALE"
        /// </summary>
        /// <param name="status">Status.</param>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Success statuses are the positive enum values; zero and negative codes count as
            // failures.
            return status > 0;
        }
    }
}
