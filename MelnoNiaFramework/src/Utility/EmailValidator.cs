/*
 * Checks an address in three steps: it must be non-empty, its length must fall within a settable
 * range, and it must match a regular expression. The result is a validity flag plus a message
 * naming the step that failed, and the message is empty when the address is valid.
 */
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace MelnoNia.Framework.Utility {
	public class EmailValidator {
		public virtual (bool valid, string validationMessage) ValidateEmailAddress(string emailAddress) {
			bool valid = false;
			string validationMessage = string.Empty;
			if(!string.IsNullOrEmpty(emailAddress)) {
				// Both bounds are inclusive, so with the defaults lengths 1 through 64 pass.
				if(emailAddress.Length >= MinEmailAddressLength && emailAddress.Length <= MaxEmailAddressLength) {
					valid = Regex.IsMatch(emailAddress, EmailMatchPattern);
					if(!valid) {
						validationMessage = $"the string: '{emailAddress}' was not recognized as a valid email address.";
					}
				} else {
					validationMessage = $"the email address length: {emailAddress.Length} is outside the allowed range: ({MinEmailAddressLength}, {MaxEmailAddressLength}).";
				}
			} else {
				validationMessage = "no email address provided.";
			}

			return (valid, validationMessage);
		}

		public virtual int MinEmailAddressLength { get; set; } = 1;
		public virtual int MaxEmailAddressLength { get; set; } = 64;
		/// <summary>
		/// The pattern needs at least one character before '@', then at least one before a literal
		/// dot, then at least one after it; "me@here" fails because it has no dot.
		/// </summary>
		public string EmailMatchPattern = ".+@.+[.].+";
	}
}
