/*
 * Names a preset within a system by two IDs and pairs them with a CredentialsModel under
 * PresetInfo.
 */
using MelnoNia.Framework.Models;

namespace SolsticeRestApi.Models
{
	public class TesiraPresetPackage
    {
		public TesiraPresetModel PresetInfo { get; set; }
	}

	public class TesiraPresetModel
    {
		public string SystemId { get; set; }
		public string PresetId { get; set; }
		public CredentialsModel Credentials { get; set; }
    }
}
