namespace Solstice.Common.Schedule
{
    using Solstice.Common.Common;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// A scheduled firmware update of Devio devices.
    /// </summary>
    public class DevioFirmwareEventModelREST : DeviceListEventModel
    {
        [Required]
        public string FirmwareVersion { get; set; } = string.Empty;
    }
}
