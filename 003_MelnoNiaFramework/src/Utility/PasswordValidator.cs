using System.Text.RegularExpressions;

namespace MelnoNia.Framework.Utility
{
	/// <summary>
	/// With the defaults, any string of 1 to 64 characters passes. Subclasses override the length
	/// limits and pattern.
	/// </summary>
	public class PasswordValidator
	{
		/// <summary>
		/// Determine if the password string provided meets the length and pattern criteria.
		/// </summary>
		/// <param name="password"></param>
		/// <returns></returns>
		public virtual (bool IsValid, string Reason) ValidatePassword(string password)
		{
			bool passwordValid = false;
			string reason = string.Empty;
			if (string.IsNullOrEmpty(password) == false)
			{
				if (password.Length >= MinPasswordLength && password.Length <= MaxPasswordLength)
				{
					passwordValid = Regex.IsMatch(password, PasswordMatchPattern);
					if (passwordValid == false)
					{
						// The reason text says email address even though this validates a
						// password.
						reason = "the string: '" + password + "' was not recognized as a valid email address.";
					}
				}
				else
				{
					// The same message is used for passwords that are too short.
					reason = string.Format($"the email password length: {password.Length} exceeds the maximum allowed length: {MaxPasswordLength}.");
				}
			}
			else
			{
				reason = $"no password provided.";
			}
			return (passwordValid, reason);
		}
		public virtual int MinPasswordLength { get; set; } = 1;
		public virtual int MaxPasswordLength { get; set; } = 64;
		public virtual string PasswordMatchPattern { get; set; } = @".*";
	}
}
