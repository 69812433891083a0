namespace Bazaar.Data
{
    /// <summary>
    /// Result codes of a Bazaar login. Negative values are failures and positive values are states
    /// that need action.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Used for default value
        /// </summary>
        Unknown = -10,
        /// <summary>
        /// Login canceled by the user
        /// </summary>
        Canceled = -2,
        /// <summary>
        /// Login request failed
        /// </summary>
        Failure = -1,
        /// <summary>
        /// Login request was successful
        /// </summary>
        Success = 0,
        /// <summary>
        /// Can't connect or connection was interrupted
        /// </summary>
        Disconnected = 1,
        /// <summary>
        /// Login was successful but user needs to login and select an account first
        /// </summary>
        LoginBazaar = 3,
        /// <summary>
        /// Login was successful but Bazaar app needs to be updated
        /// </summary>
        UpdateBazaar = 4,
        /// <summary>
        /// Login was successful but Bazaar app needs to be installed
        /// </summary>
        InstallBazaar = 5,
        /// <summary>
        /// Used for indicating the request that Bazaar is not started the login process yet
        /// </summary>
        Started = 11
    }
}
