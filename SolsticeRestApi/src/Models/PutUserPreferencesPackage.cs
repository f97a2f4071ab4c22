using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
	/// <summary>
	/// Wrapper whose Preferences property holds the user preferences update request.
	/// </summary>
	public class PutUserPreferencesPackage
    {
		public PutUserPreferencesModel Preferences { get; set; }
	}

	/// <summary>
	/// One user's preferences, as the client keeps them.
	/// </summary>
	public class PutUserPreferencesModel
	{
		[Required]
		public string UserName { get; set; } = "";

		public string Preferences { get; set; } = "";
	}
}
