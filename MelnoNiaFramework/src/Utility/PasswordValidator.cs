/*
 * Checks a password for presence, then for length, then against a regex. It returns a valid flag
 * and a reason, and the reason stays empty on success. The bounds and the pattern are virtual, so
 * a subclass can change them.
 */
using System.Text.RegularExpressions;

namespace MelnoNia.Framework.Utility
{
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
				// Both bounds are inclusive, so with the defaults a length from 1 through 64
				// passes.
				if (password.Length >= MinPasswordLength && password.Length <= MaxPasswordLength)
				{
					passwordValid = Regex.IsMatch(password, PasswordMatchPattern);
					if (passwordValid == false)
					{
						reason = "the string: '" + password + "' was not recognized as a valid password.";
					}
				}
				else
				{
					reason = $"the password length: {password.Length} is outside the allowed range: ({MinPasswordLength}, {MaxPasswordLength}).";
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
		/// <summary>
		/// ".*" matches any string, so with the defaults only the length decides the result.
		/// </summary>
		public virtual string PasswordMatchPattern { get; set; } = @".*";
	}
}
