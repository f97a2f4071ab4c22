namespace SolsticeRestApi.Models
{
	/// <summary>
	/// Wrapper whose LocalUser property holds the local user update request.
	/// </summary>
	public class UpdateLocalUserPackage
	{
		public UpdateLocalUserModel LocalUser { get; set; }
	}

	/// <summary>
	/// The changes to one local user, named by UserId; an empty Password leaves it unchanged.
	/// </summary>
	public class UpdateLocalUserModel
	{
		public string UserId { get; set; } = "";

		public string UserName { get; set; } = "";

		public string Password { get; set; } = "";

		public string FullName { get; set; } = "";

		public string EmailAddress { get; set; } = "";

		public string Role { get; set; } = "";

		public string Notes { get; set; } = "";

		public string Picture { get; set; } = "";
	}
}
