using System.Collections.Generic;
using OriginatorModel = Solstice.Common.Profiles.OriginatorModel;

namespace SolsticeRestApi.Models
{
	/// <summary>
	/// A fault profile as it is read back, with its asset groups, emails and SMS numbers.
	/// </summary>
	public class FaultProfileGetModel
	{
		/// <summary>
		/// Gets or sets the error code
		/// </summary>
		public string FaultKey { get; set; }
		/// <summary>
		/// Gets or sets the Profile Title
		/// </summary>
		public string FaultTitle { get; set; }
		/// <summary>
		/// Gets or sets the Profile Description
		/// </summary>
		public string ProfileDescription { get; set; }
		/// <summary>
		/// Gets or sets the Apply To All Devices Flag
		/// </summary>
		public bool ApplyToAllDevices { get; set; }
		/// <summary>
		/// Gets the list of Asset Groups
		/// </summary>
		public List<string> AssetGroups { get; } = new List<string>();
		/// <summary>
		/// Gets the list of Email addresses
		/// </summary>
		public List<string> Emails { get; } = new List<string>();
		/// <summary>
		/// Gets the list of SMS numbers
		/// </summary>
		public List<SMSDestination> SMS { get; } = new List<SMSDestination>();
	}
}
