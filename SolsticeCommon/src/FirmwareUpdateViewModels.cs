namespace Solstice.Common
{
    using MelnoNia.Framework.Models;

    /// <summary>
    ///  Model for getting firmware list
    /// find firmware for each devicetype from product family, hardware type & device type.
    /// If hardware type is null/empty, it's a loose mapping will grab all file types that are tagged 
    /// with the product family.
    /// </summary>
    public class DeviceFilterModel
    {
        public string DeviceType { get; set; }
        public string ProductFamily { get; set; }
        public string HardwareType { get; set; }
    }

    /// <summary>
    /// Model for removing firmware file
    /// </summary>
    public class FirmwareRemoveModel
    {
        public string FileName { get; set; }
    }
}
