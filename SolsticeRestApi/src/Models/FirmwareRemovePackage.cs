/*
 * Wraps a FirmwareRemoveModel from Solstice.Common under a FirmwareRemove property.
 */
namespace SolsticeRestApi.Models
{
	public class FirmwareRemovePackage
	{
		public Solstice.Common.FirmwareRemoveModel FirmwareRemove { get; set; }
	}
}
