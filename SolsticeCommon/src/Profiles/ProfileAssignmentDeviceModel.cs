namespace Solstice.Common.Profiles
{
    /// <summary>
    /// One device that a profile is assigned to, by serial number.
    /// </summary>
    public class ProfileAssignmentDeviceModel
    {
        public string SerialNumber { get; set; } = string.Empty;

        public OriginatorModel Originator { get; set; } = new OriginatorModel();
    }
}
