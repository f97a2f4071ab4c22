/*
 * Adds a device serial number and type to user-name and password credentials. The copy constructor
 * lets the base copy the shared fields and copies the device fields itself, ignoring null. The
 * priority subclass adds an integer priority that defaults to 0 and has no copy constructor.
 */
namespace MelnoNia.Framework.Models
{
    public class DeviceCredentialModel : CredentialsModel
    {
        public DeviceCredentialModel() : base() { }

        public DeviceCredentialModel(DeviceCredentialModel model) : base(model)
        {
            if (model != null)
            {
                DeviceSerialNumber = model.DeviceSerialNumber;
                DeviceType = model.DeviceType;
            }
        }
        public string DeviceSerialNumber { get; set; } = string.Empty;
        public string DeviceType { get; set; } = string.Empty;
    }

    public class DeviceCredentialsModelWithPriority : DeviceCredentialModel
    {
        public DeviceCredentialsModelWithPriority() : base() { }
        public int Priority { get; set; }
    }
}
