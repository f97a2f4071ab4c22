namespace Solstice.Common.Schedule
{
    using Solstice.Common.Common;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// A scheduled firmware update of Atom devices.
    /// </summary>
    public class AtomFirmwareEventModel : DeviceListEventModel
    {
        [Required]
        public string FirmwareVersion { get; set; } = string.Empty;
    }
}
