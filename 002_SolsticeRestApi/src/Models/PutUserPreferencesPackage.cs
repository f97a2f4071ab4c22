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
}
