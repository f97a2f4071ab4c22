namespace SolsticeRestApi.Models
{
    /// <summary>Model for the GetLocalUser method</summary>
    public class GetLocalUserModel
    {
        #region Private Constants
        /// <summary>
        /// Every text property defaults to empty, so a new model has no null strings.
        /// </summary>
        private const string defaultValue = "";
        /// <summary>
        /// A new model starts in this role until a caller assigns another.
        /// </summary>
        private const string defaultRole = "Unauthorized";
        /// <summary>
        /// User class defaults to "Local" in the model this class builds.
        /// </summary>
        private const string defaultUserClass = "Local";
        #endregion
        #region Properties
        /// <summary>Gets the UserId</summary>
        public string UserId { get; set; } = defaultValue;

        /// <summary>Gets the UserName</summary>
        public string UserName { get; set; } = defaultValue;

        /// <summary>Gets the FullName</summary>
        public string FullName { get; set; } = defaultValue;

        /// <summary>Gets the EmailAddress</summary>
        public string EmailAddress { get; set; } = defaultValue;
        /// <summary>Gets the UserRole</summary>
        public string Role { get; set; } = defaultRole;

        /// <summary>Gets the UserClass</summary>
        public string UserClass { get; set; } = defaultUserClass;

        /// <summary>Gets the CreationDate</summary>
        public string CreationDate { get; set; } = defaultValue;

        /// <summary>Gets the LastLogin</summary>
        public string LastLogin { get; set; } = defaultValue;

        /// <summary>Gets the Notes</summary>
        public string Notes { get; set; } = defaultValue;
        /// <summary>Gets the Picture</summary>
        public string Picture { get; set; } = defaultValue;
        #endregion
        /// <summary>
        /// constructor to create a GetLocalUserModel object
        /// </summary>
        #region Constructor
        public GetLocalUserModel()
        { }

        #endregion
    }
}
