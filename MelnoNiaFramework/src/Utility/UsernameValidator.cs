using System.Text.RegularExpressions;

namespace MelnoNia.Framework.Utility
{
    /// <summary>
    /// class that provides utility to validate username formats.
    /// </summary>
    public class UsernameValidator
    {
        #region Fields
        /// <summary>
        /// The shortest allowed username.
        /// </summary>
        public virtual int MinUsernameLength { get; set; } = 1;

        /// <summary>
        /// The longest allowed username.
        /// </summary>
        public virtual int MaxUsernameLength { get; set; } = 128;

        /// <summary>
        /// The characters that are not allowed in a username.
        /// </summary>
        public virtual string UsernameMatchPattern { get; set; } = "[ !@#$%^&*():;\"'<>?/\\\\\\[\\]|{}+=\\`~]";
        #endregion

        #region Public methods
        /// <summary>
        /// Checks the username for length and disallowed characters.
        /// </summary>
        /// <param name="username">The username to check.</param>
        /// <returns>Whether it is valid, and a message when it is not.</returns>
        public virtual (bool, string) ValidateUsername(string username)
        {
            bool isValid = false;
            string message = string.Empty;
            // Null and empty strings are rejected before the length check. With the default
            // minimum of 1, the minimum only matters once it is raised.
            if (! string.IsNullOrEmpty(username))
            {
                if ((username.Length >= MinUsernameLength) && (username.Length <= MaxUsernameLength))
                {
                    // The pattern lists forbidden characters, so any single match makes the name
                    // invalid. Underscores, dots and letters do not match.
                    isValid = ! Regex.IsMatch(username, UsernameMatchPattern);
                    if (! isValid)
                    {
                        message = "the username: '" + username + "' was not recognized as a valid username.";
                    }
                }
                else
                {
                    message = $"the username length: {username.Length} is outside the allowed range: ({MinUsernameLength}, {MaxUsernameLength}).";
                }
            }
            else
            {
                message = "no username provided.";
            }

            return (isValid, message);
        }
        #endregion
    }
}
