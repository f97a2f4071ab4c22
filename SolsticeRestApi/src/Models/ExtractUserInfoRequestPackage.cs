namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Wrapper around the user-info request; the ExtractUserInfoRequest property is null unless the
    /// body supplies it.
    /// </summary>
    public class ExtractUserInfoRequestPackage
    {
        /// <summary> 
        /// Gets or sets the ExtractUserInfoRequestModel information 
        /// </summary>
        public ExtractUserInfoRequestModel ExtractUserInfoRequest { get; set; }
    }

    /// <summary>
    /// User name defaults to an empty string, so a missing field never arrives as null.
    /// </summary>
    public class ExtractUserInfoRequestModel
    {
        /// <summary>
        /// gets or sets the user name
        /// </summary>
        public string UserName { get; set; } = string.Empty;
    }
}
