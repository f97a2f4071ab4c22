namespace SolsticeRestApi.Models
{
	/// <summary>
	/// Wrapper whose LocalUser property holds the local user update request.
	/// </summary>
	public class UpdateLocalUserPackage
	{
		public UpdateLocalUserModel LocalUser { get; set; }
	}
}
