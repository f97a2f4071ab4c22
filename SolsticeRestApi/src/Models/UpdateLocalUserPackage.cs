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
	/// The changes to one local user, named by UserId.
	/// </summary>
	public class UpdateLocalUserModel : CreateLocalUserModel
	{
		public string UserId { get; set; } = "";
	}
}
