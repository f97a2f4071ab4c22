/*
 * Per-family network and discovery settings for the Tesira, Devio, Atom, Dynasound, QtPro and
 * hybrid box device families, plus a list of network interfaces. Each leaf class stores its values
 * in private fields and raises PropertyChanged only when a setter sees a different value. It also
 * forwards changes in its child options and BindingLists upward as a change of its own. The
 * ReplaceWith methods walk the same tree top-down, copying values into the existing instances
 * rather than swapping them, so objects that are already bound keep receiving updates. The root
 * NetworkOptions does not notify; it is filled from another NetworkOptions or from an
 * UpdateNetworkOptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MelnoNia.Framework.Utility;

namespace Solstice.Common.Models
{
    /// <summary>
    /// Root holder of every family's options; each child property is get-only, so those instances
    /// live as long as this object and are only ever updated in place.
    /// </summary>
    public class NetworkOptions
    {
        public TesiraNetworkOptions TesiraNetworkOptions { get; } = new TesiraNetworkOptions();
        public DevioNetworkOptions DevioNetworkOptions { get; } = new DevioNetworkOptions();
        public List<NetworkInterface> NetworkInterfaces { get; } = new List<NetworkInterface>();
        public DynasoundNetworkOptions DynasoundNetworkOptions { get; } = new DynasoundNetworkOptions();
        public QtProNetworkOptions QtProNetworkOptions { get; } = new QtProNetworkOptions();
        public AtomNetworkOptions AtomNetworkOptions { get; } = new AtomNetworkOptions();
        public BubbleWrapNetworkOptions HybridBoxNetworkOptions { get; } = new BubbleWrapNetworkOptions();

        public NetworkOptions()
        {
        }

        /// <summary>
        /// Builds from the notifying form; because that form carries only interface ids,
        /// NetworkInterfaces stays empty after this constructor.
        /// </summary>
        public NetworkOptions(UpdateNetworkOptions otherNetworkOptions) : this()
        {
            ReplaceWith(otherNetworkOptions);
        }

        /// <summary>
        /// Fully replaced this instance with the provided options without changing the bound property instances.
        /// This is so the object can still be two-way bound to a control.
        /// </summary>
        /// <param name="newOptions">The new options to fully set.</param>
        public void ReplaceWith(NetworkOptions newOptions)
        {
            // Each family's ReplaceWith copies values into the existing child object, so handlers
            // attached to those children stay attached.
            TesiraNetworkOptions.ReplaceWith(newOptions.TesiraNetworkOptions);
            DevioNetworkOptions.ReplaceWith(newOptions.DevioNetworkOptions);
            AtomNetworkOptions.ReplaceWith(newOptions.AtomNetworkOptions);
            DynasoundNetworkOptions.ReplaceWith(newOptions.DynasoundNetworkOptions);
            QtProNetworkOptions.ReplaceWith(newOptions.QtProNetworkOptions);
            HybridBoxNetworkOptions.ReplaceWith(newOptions.HybridBoxNetworkOptions);

            // Interfaces are rebuilt rather than merged: the old entries are dropped and each new
            // one is copied, so the two option sets share no NetworkInterface objects.
            NetworkInterfaces.Clear();

            foreach (var networkInterface in newOptions.NetworkInterfaces)
            {
                NetworkInterfaces.Add(new NetworkInterface(networkInterface));
            }
        }

        /// <summary>
        /// Same copy as above, taken from an UpdateNetworkOptions; its interfaces hold only an Id,
        /// so the list is cleared and nothing is added back.
        /// </summary>
        public void ReplaceWith(UpdateNetworkOptions newOptions)
        {
            TesiraNetworkOptions.ReplaceWith(newOptions.TesiraNetworkOptions);
            DevioNetworkOptions.ReplaceWith(newOptions.DevioNetworkOptions);
            AtomNetworkOptions.ReplaceWith(newOptions.AtomNetworkOptions);
            DynasoundNetworkOptions.ReplaceWith(newOptions.DynasoundNetworkOptions);
            QtProNetworkOptions.ReplaceWith(newOptions.QtProNetworkOptions);
            HybridBoxNetworkOptions.ReplaceWith(newOptions.HybridBoxNetworkOptions);

            NetworkInterfaces.Clear();
        }
    }


    /// <summary>
    /// Tesira timeouts plus discovery settings; a change in DiscoveryOptions is reported as a
    /// change of this object.
    /// </summary>
    public class TesiraNetworkOptions : PropertyChangedNotifier
    {
        /// <summary>
        /// The fields start from the static defaults, 5 and 20; the unit is not stated in this
        /// class.
        /// </summary>
        private int defaultTimeout = DefaultTimeoutValue;
        private int firmwareUpdateTimeout = FirmwareUpdateTimeoutValue;

        public TesiraDeviceDiscoveryOptions DiscoveryOptions { get; } = new TesiraDeviceDiscoveryOptions();

        public TesiraNetworkOptions()
        {
            // Forwards every discovery change upward, so a listener on this object also hears
            // about segment-list edits two levels down.
            DiscoveryOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
        }

        public int DefaultTimeout
        {
            get { return defaultTimeout; }
            set
            {
                // Setting the same value does nothing and raises nothing, which keeps ReplaceWith
                // from firing events for unchanged values.
                if (defaultTimeout == value)
                    return;

                defaultTimeout = value;
                FirePropertyChanged();
            }
        }
        /// <summary>
        /// Static so callers can read the default without an instance; it is also the field's
        /// starting value.
        /// </summary>
        public static int DefaultTimeoutValue => 5;

        public int FirmwareUpdateTimeout
        {
            get { return firmwareUpdateTimeout; }
            set
            {
                if (firmwareUpdateTimeout == value)
                    return;

                firmwareUpdateTimeout = value;
                FirePropertyChanged();
            }
        }
        public static int FirmwareUpdateTimeoutValue => 20;

        /// <summary>
        /// Scalars are copied through the setters, so each differing value raises its own
        /// PropertyChanged before the discovery options are copied.
        /// </summary>
        public void ReplaceWith(TesiraNetworkOptions newOptions)
        {
            DefaultTimeout = newOptions.DefaultTimeout;
            FirmwareUpdateTimeout = newOptions.FirmwareUpdateTimeout;
            DiscoveryOptions.ReplaceWith(newOptions.DiscoveryOptions);
        }
    }

    /// <summary>
    /// Plain, non-notifying record of one network interface; all properties are settable and the
    /// strings start null.
    /// </summary>
    public class NetworkInterface
    {
        public NetworkInterface()
        {
        }

        /// <summary>
        /// Copy constructor; all six properties are copied, and because strings are immutable the
        /// copy can be edited without affecting the source.
        /// </summary>
        public NetworkInterface(NetworkInterface otherNetworkInterface)
        {
            Id = otherNetworkInterface.Id;
            Name = otherNetworkInterface.Name;
            Description = otherNetworkInterface.Description;
            IpAddress = otherNetworkInterface.IpAddress;
            Enabled = otherNetworkInterface.Enabled;
            Selected = otherNetworkInterface.Selected;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string IpAddress { get; set; }
        public bool Enabled { get; set; }
        public bool Selected { get; set; }
    }

    /// <summary>
    /// Notifying interface entry that carries only an Id; UpdateNetworkOptions keeps a list of
    /// these.
    /// </summary>
    public class UpdateNetworkInterface : PropertyChangedNotifier
    {
        private string id;
        public string Id
        {
            get { return id; }
            set
            {
                // Uses string equality, so assigning an equal Id, or null over null, raises no
                // event.
                if (id == value)
                    return;

                id = value;
                FirePropertyChanged();
            }
        }
    }
    
    /// <summary>
    /// Tesira discovery switches plus a list of segment device strings; all three switches start
    /// true.
    /// </summary>
    public class TesiraDeviceDiscoveryOptions : PropertyChangedNotifier
    {
        private bool enabled = EnabledDefault;
        private bool useMdnsResolution = UseMdnsResolutionDefault;
        private bool automaticDetectInLocalSegments = AutomaticDetectInLocalSegmentsDefault;

        public BindingList<string> SegmentDevices { get; } = new BindingList<string>();

        public TesiraDeviceDiscoveryOptions()
        {
            // Every ListChanged of SegmentDevices, such as an add, remove or reset, becomes a
            // PropertyChanged of this object.
            SegmentDevices.ListChanged += (sender, args) => FirePropertyChanged();
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;

                enabled = value;
                FirePropertyChanged();
            }
        }
        public static bool EnabledDefault => true;

        public bool UseMdnsResolution
        {
            get { return useMdnsResolution; }
            set
            {
                if (useMdnsResolution == value)
                    return;

                useMdnsResolution = value;
                FirePropertyChanged();
            }
        }
        public static bool UseMdnsResolutionDefault => true;

        public bool AutomaticDetectInLocalSegments
        {
            get { return automaticDetectInLocalSegments; }
            set
            {
                if (automaticDetectInLocalSegments == value)
                    return;

                automaticDetectInLocalSegments = value;
                FirePropertyChanged();
            }
        }
        public static bool AutomaticDetectInLocalSegmentsDefault => true;

        /// <summary>
        /// The switches are copied first, then the segment list is cleared and refilled in source
        /// order; duplicates in the source are kept as they are.
        /// </summary>
        public void ReplaceWith(TesiraDeviceDiscoveryOptions newOptions)
        {
            Enabled = newOptions.Enabled;
            UseMdnsResolution = newOptions.UseMdnsResolution;
            AutomaticDetectInLocalSegments = newOptions.AutomaticDetectInLocalSegments;

            // Clear raises a reset and each Add raises an add, so a replace always notifies, even
            // when both lists already match.
            SegmentDevices.Clear();

            foreach (var segmentDevice in newOptions.SegmentDevices)
            {
                SegmentDevices.Add(segmentDevice);
            }
        }
    }

    /// <summary>
    /// Devio options hold only discovery settings; changes there bubble up as changes of this
    /// object.
    /// </summary>
    public class DevioNetworkOptions : PropertyChangedNotifier
    {
        public DevioDeviceDiscoveryOptions DiscoveryOptions { get; } = new DevioDeviceDiscoveryOptions();

        public DevioNetworkOptions()
        {
            DiscoveryOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
        }

        public void ReplaceWith(DevioNetworkOptions newOptions)
        {
            DiscoveryOptions.ReplaceWith(newOptions.DiscoveryOptions);
        }
    }

    /// <summary>
    /// Devio discovery: an enabled switch, a list of port and password pairs, and a list of address
    /// strings, with each list forwarding its changes upward.
    /// </summary>
    public class DevioDeviceDiscoveryOptions : PropertyChangedNotifier
    {
        private bool enabled = EnabledDefault;

        public BindingList<DevioAuthentication> Authentications { get; } = new BindingList<DevioAuthentication>();
        public BindingList<string> IPAddresses { get; } = new BindingList<string>();

        public DevioDeviceDiscoveryOptions()
        {
            // Both lists forward their ListChanged as PropertyChanged, so editing either one marks
            // the whole options tree as changed.
            Authentications.ListChanged += (sender, args) => FirePropertyChanged();
            IPAddresses.ListChanged += (sender, args) => FirePropertyChanged();
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;

                enabled = value;
                FirePropertyChanged();
            }
        }
        public static bool EnabledDefault => true;

        public void ReplaceWith(DevioDeviceDiscoveryOptions newOptions)
        {
            Enabled = newOptions.Enabled;

            // Each authentication is copied into a new DevioAuthentication, so later edits to this
            // list's entries do not reach newOptions.
            Authentications.Clear();

            foreach (var newAuthentication in newOptions.Authentications)
            {
                Authentications.Add(new DevioAuthentication { Port = newAuthentication.Port, Password = newAuthentication.Password });
            }

            IPAddresses.Clear();

            // Address strings are added as they are; being immutable, they need no copying.
            foreach (var newAuthentication in newOptions.IPAddresses)
            {
                IPAddresses.Add(newAuthentication);
            }
        }
    }

    /// <summary>
    /// One port and password pair for Devio discovery; the port starts at PortDefault.
    /// </summary>
    public class DevioAuthentication : PropertyChangedNotifier
    {
        private int port = PortDefault;
        private string password;

        public int Port
        {
            get { return port; }
            set
            {
                if (port == value)
                    return;

                port = value;
                FirePropertyChanged();
            }
        }
        public static int PortDefault => 22;

        public string Password
        {
            get { return password; }
            set
            {
                // String equality check: assigning the same text again raises no PropertyChanged.
                if (password == value)
                    return;

                password = value;
                FirePropertyChanged();
            }
        }
        public static string PasswordDefault => "devio";
    }

    /// <summary>
    /// Atom options hold only discovery settings, forwarded upward like the other families.
    /// </summary>
    public class AtomNetworkOptions : PropertyChangedNotifier
    {
        public AtomDeviceDiscoveryOptions DiscoveryOptions { get; } = new AtomDeviceDiscoveryOptions();

        public AtomNetworkOptions()
        {
            DiscoveryOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
        }

        public void ReplaceWith(AtomNetworkOptions newOptions)
        {
            DiscoveryOptions.ReplaceWith(newOptions.DiscoveryOptions);
        }
    }

    /// <summary>
    /// Atom discovery: an enabled switch and a list of user name and password pairs, with list
    /// changes forwarded upward.
    /// </summary>
    public class AtomDeviceDiscoveryOptions : PropertyChangedNotifier
    {
        private bool enabled = EnabledDefault;

        public BindingList<AtomAuthentication> Authentications { get; } = new BindingList<AtomAuthentication>();

        public AtomDeviceDiscoveryOptions()
        {
            Authentications.ListChanged += (sender, args) => FirePropertyChanged();
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;

                enabled = value;
                FirePropertyChanged();
            }
        }
        public static bool EnabledDefault => true;

        /// <summary>
        /// Entries are rebuilt as new AtomAuthentication objects holding the copied name and
        /// password, so the two lists share no instances.
        /// </summary>
        public void ReplaceWith(AtomDeviceDiscoveryOptions newOptions)
        {
            Enabled = newOptions.Enabled;

            Authentications.Clear();

            foreach (var newAuthentication in newOptions.Authentications)
            {
                Authentications.Add(new AtomAuthentication { UserName = newAuthentication.UserName, Password = newAuthentication.Password });
            }
        }

        /// <summary>
        /// Returns every entry whose UserName equals userName exactly, using ordinal,
        /// case-sensitive string equality; no match gives an empty list, never null. For example,
        /// searching entries admin, Admin and admin for admin returns two.
        /// </summary>
        public List<AtomAuthentication> Find(string userName)
        {
            return Authentications.Where(x => x.UserName == userName).ToList();
        }
    }

    /// <summary>
    /// Atom credentials; a new instance starts as user admin with an empty password.
    /// </summary>
    public class AtomAuthentication : PropertyChangedNotifier
    {
        public string UserName
        {
            get { return userName; }
            set
            {
                // Only a different value is stored and announced; an equal one is ignored.
                if (userName != value)
                {
                    userName = value;
                    FirePropertyChanged();
                }
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                if (password != value)
                {
                    password = value;
                    FirePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Field initialisers run at construction, so their position below the properties does not
        /// matter.
        /// </summary>
        private string password = string.Empty;
        private string userName = "admin";
    }

    /// <summary>
    /// ReplaceWith copies into the current DiscoveryOptions rather than assigning a new one, which
    /// keeps the instance the constructor subscribed to.
    /// </summary>
    public class QtProNetworkOptions : PropertyChangedNotifier
    {
        public QtProDeviceDiscoveryOptions DiscoveryOptions { get; set; } = new QtProDeviceDiscoveryOptions();

        public QtProNetworkOptions()
        {
            DiscoveryOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
        }

        public void ReplaceWith(QtProNetworkOptions newOptions)
        {
            DiscoveryOptions.ReplaceWith(newOptions.DiscoveryOptions);
        }
    }

    /// <summary>
    /// QtPro discovery: an enabled switch and a list of segment device strings, forwarded upward on
    /// any list change.
    /// </summary>
    public class QtProDeviceDiscoveryOptions : PropertyChangedNotifier
    {
        private bool enabled = DefaultEnabledValue;

        public BindingList<string> SegmentDevices { get; } = new BindingList<string>();

        public QtProDeviceDiscoveryOptions()
        {
            SegmentDevices.ListChanged += (sender, args) => FirePropertyChanged();
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;

                enabled = value;
                FirePropertyChanged();
            }
        }
        public static bool DefaultEnabledValue => true;

        /// <summary>
        /// Same pattern as Tesira: the switch first, then clear and refill the list, so listeners
        /// see a reset followed by one add per entry.
        /// </summary>
        public void ReplaceWith(QtProDeviceDiscoveryOptions newOptions)
        {
            Enabled = newOptions.Enabled;

            SegmentDevices.Clear();

            foreach (var segmentDevice in newOptions.SegmentDevices)
            {
                SegmentDevices.Add(segmentDevice);
            }
        }
    }

    /// <summary>
    /// Dynasound options: an SNMP timeout in milliseconds, an error count threshold and discovery
    /// settings, with value equality over all three.
    /// </summary>
    public class DynasoundNetworkOptions : PropertyChangedNotifier
    {
        public DynasoundDeviceDiscoveryOptions DiscoveryOptions { get; set; } = new DynasoundDeviceDiscoveryOptions();

        /// <summary>
        /// Starts at 1000 ms and 100 errors, the static defaults below.
        /// </summary>
        protected int snmpTimeoutInMs = DefaultSNMPTimeoutInMs;
        private uint errorCountThreshold = DefaultErrorCountThreshold;

        public DynasoundNetworkOptions()
        {
            DiscoveryOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
        }

           public void ReplaceWith(DynasoundNetworkOptions newOptions)
        {
            // Goes through the setters, so the timeout is clamped again and unchanged values raise
            // nothing.
            SNMPTimeoutInMs = newOptions.SNMPTimeoutInMs;
            ErrorCountThreshold = newOptions.ErrorCountThreshold;
            DiscoveryOptions.ReplaceWith(newOptions.DiscoveryOptions);
        }

        /// <summary>
        /// Value equality: both scalar fields must match and the discovery options must be equal in
        /// their set-style sense; any other type, or null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DynasoundNetworkOptions rhs)
            {
                return snmpTimeoutInMs == rhs.snmpTimeoutInMs
                    && errorCountThreshold == rhs.errorCountThreshold
                    && DiscoveryOptions.Equals(rhs.DiscoveryOptions);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Combines the same three parts that Equals compares, so equal objects hash alike; the
            // discovery part hashes only its switch and its distinct entry count.
            return Tuple.Create(snmpTimeoutInMs, errorCountThreshold, DiscoveryOptions.GetHashCode()).GetHashCode();
        }

        public int SNMPTimeoutInMs
        {
            get { return snmpTimeoutInMs; }
            set
            {
                // Negative input is clamped to zero before the change check, so setting -5 stores
                // 0, and setting -5 when the value is already 0 raises nothing.
                value = Math.Max(0, value);

                if (snmpTimeoutInMs == value)
                    return;

                snmpTimeoutInMs = value;
                FirePropertyChanged();
            }
        }
        public static int DefaultSNMPTimeoutInMs => 1000;

        /// <summary>
        /// Unsigned, so it cannot be negative and needs no clamping.
        /// </summary>
        public uint ErrorCountThreshold
        {
            get { return errorCountThreshold; }
            set
            {
                if (errorCountThreshold == value)
                    return;

                errorCountThreshold = value;
                FirePropertyChanged();
            }
        }
        public static uint DefaultErrorCountThreshold => 100;
    }

    /// <summary>
    /// Dynasound discovery: an enabled switch and a list of per-device config entries, compared as
    /// a set for equality.
    /// </summary>
    public class DynasoundDeviceDiscoveryOptions : PropertyChangedNotifier
    {
        private bool enabled = DefaultEnabledValue;

        public BindingList<DeviceConfigInfo> DeviceConfigInfo { get; } = new BindingList<DeviceConfigInfo>();

        public DynasoundDeviceDiscoveryOptions()
        {
            DeviceConfigInfo.ListChanged += (sender, args) => FirePropertyChanged();
        }

        public override bool Equals(object obj)
        {
            if (obj is DynasoundDeviceDiscoveryOptions rhs)
            {
                // Each entry must have an equal entry in the other list and vice versa, so order
                // and duplicates are ignored: [A, A, B] equals [B, A]. Two empty lists are equal.
                // The check takes time proportional to the product of the two list sizes.
                return enabled == rhs.enabled
                    && DeviceConfigInfo.All(segDev => rhs.DeviceConfigInfo.Any(segDev2 => segDev.Equals(segDev2)))
                    && rhs.DeviceConfigInfo.All(segDev => DeviceConfigInfo.Any(segDev2 => segDev.Equals(segDev2)));
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Uses only Enabled and the count of distinct entries, so it stays consistent with
            // set-style equality.
            return Tuple.Create(enabled, DeviceConfigInfo.Distinct().Count()).GetHashCode();
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;

                enabled = value;
                FirePropertyChanged();
            }
        }
        public static bool DefaultEnabledValue => true;

        /// <summary>
        /// Every entry is rebuilt as a new DeviceConfigInfo with its three values copied, so the
        /// two option sets share no entries.
        /// </summary>
        public void ReplaceWith(DynasoundDeviceDiscoveryOptions newOptions)
        {
            Enabled = newOptions.Enabled;

            DeviceConfigInfo.Clear();

            foreach (var segmentDevice in newOptions.DeviceConfigInfo)
            {
                DeviceConfigInfo.Add(new DeviceConfigInfo { IPv4Address = segmentDevice.IPv4Address, SerialNumber = segmentDevice.SerialNumber, ReportWhenMissing = segmentDevice.ReportWhenMissing });
            }
        }
    }

    /// <summary>
    /// One Dynasound device: IPv4 address, serial number and whether to report it when missing,
    /// with value equality over all three fields.
    /// </summary>
    public class DeviceConfigInfo : PropertyChangedNotifier
    {
        private string ipv4Address = DefaultIPv4AddressValue;
        private string serialNumber = DefaultSerialNumberValue;
        private bool reportWhenMissing = DefaultReportWhenMissingValue;

        public DeviceConfigInfo()
        {
        }

        public override bool Equals(object obj)
        {
            if (obj is DeviceConfigInfo rhs)
            {
                // All three fields must match; string comparison is ordinal and case-sensitive, so
                // serial numbers that differ only in case make the entries unequal.
                return ipv4Address == rhs.ipv4Address
                    && serialNumber == rhs.serialNumber
                    && reportWhenMissing == rhs.reportWhenMissing;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes exactly the fields that Equals compares, which is what lets Distinct in the
            // discovery options' hash collapse equal entries.
            return Tuple.Create(ipv4Address, serialNumber, reportWhenMissing).GetHashCode();
        }

        public string IPv4Address
        {
            get { return ipv4Address; }
            set
            {
                if (ipv4Address == value)
                    return;

                ipv4Address = value;
                FirePropertyChanged();
            }
        }
        /// <summary>
        /// Address and serial number both default to an empty string, and ReportWhenMissing
        /// defaults to true.
        /// </summary>
        public static string DefaultIPv4AddressValue => string.Empty;

        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                if (serialNumber == value)
                    return;

                serialNumber = value;
                FirePropertyChanged();
            }
        }
        public static string DefaultSerialNumberValue => string.Empty;

        public bool ReportWhenMissing
        {
            get { return reportWhenMissing; }
            set
            {
                if (reportWhenMissing == value)
                    return;

                reportWhenMissing = value;
                FirePropertyChanged();
            }
        }
        public static bool DefaultReportWhenMissingValue => true;
    }

    /// <summary>
    /// Options for the hybrid box, exposed from NetworkOptions as HybridBoxNetworkOptions; they
    /// hold only discovery settings.
    /// </summary>
    public class BubbleWrapNetworkOptions : PropertyChangedNotifier
    {
        /// <summary>
        /// Changes to DiscoveryOptions bubble up as a change of this object.
        /// </summary>
        public BubbleWrapDeviceDiscoveryOptions DiscoveryOptions { get; set; } = new BubbleWrapDeviceDiscoveryOptions();

        public BubbleWrapNetworkOptions()
        {
            DiscoveryOptions.PropertyChanged += (sender, args) => FirePropertyChanged();
        }

        public void ReplaceWith(BubbleWrapNetworkOptions newOptions)
        {
            DiscoveryOptions.ReplaceWith(newOptions.DiscoveryOptions);
        }
    }

    /// <summary>
    /// Hybrid box discovery: an enabled switch, starting true, and a list of address strings whose
    /// changes are forwarded upward.
    /// </summary>
    public class BubbleWrapDeviceDiscoveryOptions : PropertyChangedNotifier
    {
        private bool enabled = DiscoveryEnabledValue;

        public BindingList<string> IpAddresses { get; } = new BindingList<string>();

        public BubbleWrapDeviceDiscoveryOptions()
        {
            IpAddresses.ListChanged += (sender, args) => FirePropertyChanged();
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;

                enabled = value;
                FirePropertyChanged();
            }
        }
        public static bool DiscoveryEnabledValue => true;

        /// <summary>
        /// Copies the switch, then replaces the whole address list with the source's strings in
        /// order.
        /// </summary>
        public void ReplaceWith(BubbleWrapDeviceDiscoveryOptions networkOptions)
        {
            Enabled = networkOptions.Enabled;

            IpAddresses.Clear();
            IpAddresses.AddRange(networkOptions.IpAddresses);
        }
    }
}
