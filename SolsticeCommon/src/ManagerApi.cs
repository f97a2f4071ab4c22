/*
 * Holds a catalogue of string constants that name the HTTP endpoints of a manager service. Each
 * value is one HTTP verb, a single space and a path under /api, so splitting at the first space
 * gives the verb and the path. The constants are grouped by feature area: common, admin,
 * notifications, profiles, scheduler, faults, groups, devices, firmware, device families, login
 * and MFA. Some paths contain parameter segments, spelled either in braces such as {id} or bare
 * such as id, serialNumber or faultKey.
 */
namespace Solstice.Common
{
    /// <summary>
    /// The class declares only const strings and no instance members, so callers read every value
    /// through the type name. Because they are const, the compiler copies each value into any
    /// assembly that uses it, so a changed value reaches other assemblies only when they are
    /// rebuilt.
    /// </summary>
    public class ManagerApi
	{
		public const string Unknown = "";
		// Common
		public const string Activation = "POST /api/Activation";
		/// <summary>
		/// IsAlive and About are plain GETs whose paths carry no parameter segment.
		/// </summary>
		public const string IsAlive = "GET /api/IsAlive";
		public const string About = "GET /api/About";
		public const string GetLabels = "GET /api/Labels";
		public const string DeleteLabels = "DELETE /api/Labels";
		public const string PostLabel = "POST /api/Label";
		/// <summary>
		/// The trailing id here is bare text with no braces, unlike the {id} segments further down.
		/// A string replacement that looks for one spelling will not match the other.
		/// </summary>
		public const string GetLabel = "GET /api/Label/id";
		public const string PutLabel = "PUT /api/Label";
		public const string DeleteLabel = "DELETE /api/Label/id";

		// Admin
		public const string GetUpdate = "GET /api/Settings/Updates";
		/// <summary>
		/// GetUpdate and PutUpdates share the path /api/Settings/Updates and differ only in the
		/// verb. This verb-only pairing of a GET and a PUT on one path repeats through the settings
		/// block.
		/// </summary>
		public const string PutUpdates = "PUT /api/Settings/Updates";
        public const string GetTimeZoneSettings = "GET /api/Settings/TimeZone";
        public const string GetTimeZones = "GET /api/Settings/TimeZones";
        public const string SetTimeZoneSettings = "PUT /api/Settings/TimeZone";
        public const string GetNotificationsSettings = "GET /api/Settings/Notifications";
        public const string PutNotificationsSettings = "PUT /api/Settings/Notifications";
        public const string GetNetworkOptions = "GET /api/Settings/Network";
        public const string SetNetworkOptions = "PUT /api/Settings/Network";
        public const string GetGatewayCloudSettings = "GET /api/Settings/GatewayCloud";
        public const string SetGatewayCloudSettings = "PUT /api/Settings/GatewayCloud";
        public const string GetGatewayIISSettings = "GET /api/Settings/GatewayIIS";
        public const string SetGatewayIISSettings = "PUT /api/Settings/GatewayIIS";
        public const string GetAlertEmailSettings = "GET /api/Settings/AlertEmail";
        public const string PutAlertEmailSettings = "PUT /api/Settings/AlertEmail";
        public const string GetAlertSMSSettings = "GET /api/Settings/AlertSMS";
        public const string PutAlertSMSSettings = "PUT /api/Settings/AlertSMS";
        public const string GetSMSGateways = "GET /api/Settings/SMSGateways";
        public const string PutSMSGateways = "PUT /api/Settings/SMSGateways";
        public const string GetSMTPSettings = "GET /api/Settings/SMTP";
        public const string PutSMTPSettings = "PUT /api/Settings/SMTP";
        public const string GetLdapConfiguration = "GET /api/LdapConfiguration";
        public const string SetLdapConfiguration = "POST /api/LdapConfiguration";
        public const string GetLdapEntries = "GET /api/Ldap";
        /// <summary>
        /// The verb in the value decides the request, not the constant's name: this "Get" is a
        /// POST. The same holds for several other Get-named entries below.
        /// </summary>
        public const string GetLdapEntriesPaged = "POST /api/Ldap/RequestPage";
        public const string PostLdapUserSearch = "POST /api/Ldap/UserSearch";
        public const string PostLdapClearCache = "POST /api/Ldap/ClearCache";
        public const string GetLdapGroupRoles = "GET /api/Ldap/GroupRoles";
        public const string UpdateLdapGroupRoles = "PUT /api/Ldap/GroupRoles";
        public const string GetUsers = "GET /api/Users";
        public const string CreateUser = "POST /api/User";
        public const string GetUser = "GET /api/User/id";
        public const string GetUserInfo = "GET /api/User/Info";
        public const string UpdateUser = "PUT /api/User";
        public const string PutUserInfo = "PUT /api/User/Info";
        public const string DeleteUser = "DELETE /api/User/id";
        public const string GetApiPermissions = "GET /api/ApiPermissions";
        public const string UpdateApiPermissions = "PUT /api/ApiPermissions";
        public const string GetApiPermissionsForRole = "GET /api/ApiPermissionsForRole";
        public const string UpdateApiPermissionsForRole = "PUT /api/ApiPermissionsForRole";
        public const string UpdateHistory = "PUT /api/History";
        public const string ImportDocument = "GET /api/Backup";
        public const string ExportDocument = "POST /api/Backup";
        public const string GetRoleAliases = "GET /api/RoleAlias";
        public const string UpdateRoleAliases = "PUT /api/RoleAlias";


		// Notifications
		public const string GetNotifications = "GET /api/Notifications";
		public const string DeleteNotifications = "DELETE /api/Notifications";

		// Profiles
		public const string GetDeviceProfiles = "GET /api/DeviceProfile";
        public const string GetMonitorDevices = "GET /api/DeviceProfile/GetMonitorDevices";
        public const string SetMonitorDevices = "PUT /api/DeviceProfile/SetMonitorDevices";
        public const string CreateDeviceProfile = "POST /api/DeviceProfile";
		public const string GetDeviceProfile = "GET /api/DeviceProfile/id";
		public const string UpdateDeviceProfile = "PUT /api/DeviceProfile";
		public const string DeleteDeviceProfile = "DELETE /api/DeviceProfile/id";
		/// <summary>
		/// The last segment is the bare word profiletype, the only place that parameter name
		/// appears in the catalogue.
		/// </summary>
		public const string GetDeviceProfileNew = "GET /api/DeviceProfile/New/profiletype";

		// Profiles (Assignments)
		public const string ApplyDeviceProfile = "PUT /api/DeviceProfile/ApplyDeviceProfile/id/serialNumber";
		public const string ApplyProfileToDevices = "PUT /api/DeviceProfile/ApplyProfileToDevices/id";
		public const string GetProfileDeviceAssignments = "GET /api/DeviceProfile/Assignments/id";
		public const string UpdateProfileDeviceAssignment = "PUT /api/DeviceProfile/Assignments";
		public const string ClearProfileDeviceAssignments = "DELETE /api/DeviceProfile/Assignments/id";

		// Scheduler
		public const string DeleteScheduleEvents = "DELETE /api/Scheduler";
		public const string GetScheduleEvents = "GET /api/Scheduler";
		public const string GetScheduleEventData = "GET /api/Scheduler/id";
		public const string DisableScheduleEvents = "PUT /api/Scheduler/Disable";
		public const string EnableScheduleEvents = "PUT /api/Scheduler/Enable";

        // Faults
        public const string GetFaults = "GET /api/FaultProfile/GetFaults";
        /// <summary>
        /// The bare faultKey segment is the only key-named parameter. The other fault paths carry
        /// no parameter.
        /// </summary>
        public const string GetFaultProfile = "GET /api/FaultProfile/faultKey";
        public const string UpdateFaultProfiles = "PUT /api/FaultProfile";
        public const string CloneFaultProfile = "PUT /api/FaultProfile/CloneFaultProfile";
        /// <summary>
        /// Deleting fault profiles is sent as a PUT to its own sub-path, while ResetFaults below
        /// uses DELETE.
        /// </summary>
        public const string DeleteFaultProfiles = "PUT /api/FaultProfile/DeleteFaultProfiles";
        public const string ResetFaults = "DELETE /api/FaultProfile/ResetFaults";

		// Asset/Device Groups
		public const string GetAssetGroup = "GET /api/AssetGroup";
		public const string PostAssetGroup = "POST /api/AssetGroup";
		public const string PutAssetGroup = "PUT /api/AssetGroup";
		public const string AssignAssetGroup = "PUT /api/AssetGroup/Assign";
		public const string DeleteAssetGroup = "DELETE /api/AssetGroup";
		
        // Devices
        public const string GetDevices = "GET /api/Devices";
        public const string GetDevicesRefresh = "GET /api/DevicesRefresh";
        /// <summary>
        /// From here on most device paths use the braced {id} form.
        /// </summary>
        public const string GetDeviceInformation = "GET /api/Devices/{id}";
        public const string SetDeviceDescription = "PUT /api/DeviceDescription/{id}";
        /// <summary>
        /// This one keeps the bare id spelling among braced neighbours.
        /// </summary>
        public const string SetDeviceNetworkSettings = "PUT /api/DeviceNetworkSettings/id";
        public const string LocateDevice = "PUT /api/Devices/{id}/Locate";
        public const string SetLocateLevel = "PUT /api/Devices/{id}/LocateLevel";
        public const string RebootDevice = "PUT /api/Devices/{id}/Reboot";
        /// <summary>
        /// Both log requests are POSTs to per-device paths, so "Get" in their names does not mean
        /// the GET verb.
        /// </summary>
        public const string GetDeviceLog = "POST /api/Devices/{id}/Log";
        public const string GetDeviceUserLog = "POST /api/Devices/{id}/UserLog";
        public const string ProtectDevice = "PUT /api/Devices/{id}/protect";
        public const string UnprotectDevice = "PUT /api/Devices/{id}/unprotect";

        // Systems
        public const string GetSystems = "GET /api/Systems";
        public const string GetSystemInformation = "GET /api/System/{id}";
        public const string ProtectSystem = "PUT /api/Systems/{id}/protect";
        public const string UnprotectSystem = "PUT /api/Systems/{id}/unprotect";

        // Firmware
        public const string FirmwareUpdates = "GET /api/Firmware";
        public const string FirmwareUpdatability = "GET /api/Firmware/Updatability";
        public const string FirmwareUpdate = "PUT /api/Firmware";
        public const string FirmwareImport = "POST /api/Firmware";
        public const string FirmwareRemove = "DELETE /api/Firmware";

        // 8021X
        public const string GetDevice8021XCapability = "POST /api/Device8021X/Capability/{id}";
        public const string GetDevice8021XConfiguration = "POST /api/Device8021X/Configuration/{id}";
        /// <summary>
        /// The certificate information path has no id segment, unlike the other three 8021X paths.
        /// </summary>
        public const string Get8021XCertificateInformation = "POST /api/Device8021X/CertificateInformation";
        public const string SetDevice8021XConfiguration = "PUT /api/Device8021X/Configuration/{id}";

        // VoIP
        public const string GetVoipCapability = "POST /api/DeviceVoIP/Capability/{id}";
        public const string GetVoipConfigurationData = "POST /api/DeviceVoIP/Configuration/{id}";
        public const string SetVoipConfigurationData = "PUT /api/DeviceVoIP/Configuration/{id}";


        // ForgetDevice
        public const string ForgetDevice = "PUT /api/Devices/{id}/Forget";
        public const string ForgetKnownDevices = "PUT /api/Devices/ForgetKnownDevices";

		#region Tesira Configuration
		/// <summary>
		/// The five Tesira configuration steps share the prefix /api/Devices/Tesira/Configuration
		/// and end in {id}. Only QueryStatus is a GET; the rest are POSTs.
		/// </summary>
		public const string TesiraConfigurationQueryStatus = "GET /api/Devices/Tesira/Configuration/QueryStatus/{id}";
		public const string TesiraConfigurationClear = "POST /api/Devices/Tesira/Configuration/Clear/{id}";
		public const string TesiraConfigurationGatherInfo = "POST /api/Devices/Tesira/Configuration/GatherInfo/{id}";
		public const string TesiraConfigurationValidate = "POST /api/Devices/Tesira/Configuration/Validate/{id}";
		public const string TesiraConfigurationConfigure = "POST /api/Devices/Tesira/Configuration/Configure/{id}";
		#endregion

		#region tesira security apis
		// RTx Security - System
		public const string GetControlledDevices = "GET /api/Tesira/System/Security/ControlledDevices";
		/// <summary>
		/// The IsControlled check sits under the Secure sub-path yet is a GET, while Secure and
		/// Release on the same prefix are POSTs.
		/// </summary>
		public const string IsControlledDevice = "GET /api/Tesira/System/Security/Secure/IsControlled/{id}";
		public const string SecureTesiraSystem = "POST /api/Tesira/System/Security/Secure/{id}";
		public const string ReleaseTesiraSystem = "POST /api/Tesira/System/Security/Release/{id}";

		// RTx Security - Devices
		public const string SecureTesiraDevice = "POST /api/Tesira/Devices/Security/Secure/{id}";
		public const string ReleaseTesiraDevice = "POST /api/Tesira/Devices/Security/Release/{id}";
		public const string TesiraUserCreate = "POST /api/TesiraUser/Create/{id}";
		/// <summary>
		/// Deletion uses the DELETE verb and also repeats Delete as a path segment.
		/// </summary>
		public const string TesiraUserDelete = "DELETE /api/TesiraUser/Delete/{id}";
		#endregion


		// RTX Layouts
		public const string GetTesiraLayoutsList = "GET /api/Devices/Tesira/Layout/List";
		public const string GetTesiraLayoutInfo = "GET /api/Devices/Tesira/Layout/Info/{id}";
		public const string GetTesiraLayoutFile = "GET /api/Devices/Tesira/Layout/File/{id}";
		public const string LoadTesiraLayoutFile = "POST /api/Devices/Tesira/Layout/Load/{id}";
		public const string ImportTesiraLayoutFile = "POST /api/Devices/Tesira/Layout/Import/{id}";
		public const string RemoveTesiraLayoutFile = "DELETE /api/Devices/Tesira/Layout/File/{id}";

		// RTX Preset
		public const string GetTesiraPresetList = "POST /api/Presets/List/{id}";
		public const string RecallTesiraPreset = "POST /api/Presets/Recall";

        // RTX Reservation
        public const string SchedulePreset = "POST /api/Scheduler/Tesira/Preset";
        public const string ScheduleFirmwareUpdate = "POST /api/Scheduler/Tesira/Firmware";
        public const string ScheduleReboot = "POST /api/Scheduler/Tesira/Reboot";

        // DEVIO
        public const string DevioGetDeviceInformation = "GET /api/Devices/Devio/{id}";
        public const string DevioReboot = "PUT /api/Devices/Devio/{id}/Reboot";
        public const string DevioAutoSetup = "PUT /api/Devices/Devio/{id}/AutoSetup";
        public const string DevioSettings = "PUT /api/Devices/Devio/{id}/Settings";
        public const string DevioFirmwareUpdate = "PUT /api/Firmware/Devio";
        public const string DevioFirmwareImport = "POST /api/Firmware/Devio";
        public const string DevioFirmwareUpdates = "GET /api/Firmware/Devio";
        public const string DevioFirmwareRemove = "DELETE /api/Firmware/Devio";
        public const string DevioFirmwareUpdatability = "GET /api/Firmware/Devio/Updatability";
        public const string DevioScheduleFirmwareUpdate = "POST /api/Scheduler/Devio/Firmware";
        public const string DevioScheduleReboot = "POST /api/Scheduler/Devio/Reboot";
        public const string DevioScheduleAutoSetup = "POST /api/Scheduler/Devio/AutoSetup";

        // ATOM
        public const string AtomGetDeviceInformation = "GET /api/Devices/Atom";
        public const string AtomSetCredentials = "POST /api/Devices/Atom/Credentials";
        public const string AtomSettings = "POST /api/Devices/Atom/Settings";
        public const string AtomSetDeviceName = "POST /api/Devices/Atom/Name";
        public const string AtomSetTestTone = "PUT /api/Devices/Atom/Test";
        public const string AtomSetAudio = "PUT /api/Devices/Atom/Audio";
        public const string AtomFirmwareUpdate = "PUT /api/Firmware/Atom";
        public const string AtomFirmwareImport = "POST /api/Firmware/Atom";
        public const string AtomFirmwareUpdates = "GET /api/Firmware/Atom";
        public const string AtomFirmwareRemove = "DELETE /api/Firmware/Atom";
        public const string AtomFirmwareUpdatability = "GET /api/Firmware/Atom/Updatability";
        public const string AtomScheduleFirmwareUpdate = "POST /api/Scheduler/Atom/Firmware";

        // Dynasound
        public const string DynasoundGetDeviceInformation = "GET /api/Devices/Dynasound";
        /// <summary>
        /// Dynasound has a parameterless listing GET and one per-device PUT with {id}.
        /// </summary>
        public const string DynasoundPutReportWhenMissing = "PUT /api/Devices/Dynasound/{id}/ReportWhenMissing";

        //RMXQtPro
        public const string QtProGetDeviceInformation = "GET /api/Devices/QtPro";
        /// <summary>
        /// The constant name carries no QtPro prefix, but the path sits under /api/Devices/QtPro.
        /// </summary>
        public const string ClearErrors = "PUT /api/Devices/QtPro/{id}/ClearErrors";

        //Extended
        public const string GenericSetDeviceInformation = "PUT /api/Devices/Extended/{id}";
        public const string GenericFirmwareUpdates = "GET /api/Firmware/Extended";
        /// <summary>
        /// The value ends in a slash, unlike the other Extended firmware paths, so string
        /// comparisons and concatenations see that extra character.
        /// </summary>
        public const string GenericFirmwareUpdate = "PUT /api/Firmware/Extended/";
        public const string GenericFirmwareImport = "POST /api/Firmware/Extended";
        public const string GenericFirmwareRemove = "DELETE /api/Firmware/Extended";

        /// <summary>
        /// Both scheduler action paths end in a slash as well, and differ in Actions versus Action
        /// as well as in the verb.
        /// </summary>
        public const string GenericGetSchedulerActions = "GET /api/Scheduler/Actions/";
        public const string GenericPutSchedulerAction = "PUT /api/Scheduler/Action/";

        public const string GetScheduleEventsExtended = "GET /api/Scheduler/Extended";
        public const string GetScheduleEventExtended = "GET /api/Scheduler/Extended/id";
        public const string GetSystemsExtended = "GET /api/Systems/Extended";
        public const string GetSystemInformationExtended = "GET /api/Systems/Extended/{id}";
        /// <summary>
        /// Extended system protection is a POST to /Protect/{id}, whereas ProtectSystem above is a
        /// PUT to /{id}/protect.
        /// </summary>
        public const string ProtectSystemExtended = "POST /api/Systems/Protect/{id}";
        public const string SecureSystem = "POST /api/Systems/Secure/{id}";
        public const string GetDevicesExtended = "GET /api/Devices/Extended";
        public const string PostDeviceInformationExtended = "POST /api/Devices/Extended/{id}";
        public const string ProtectDeviceExtended = "POST api/Devices/Protect/{id}";
        public const string SecureDevice = "POST api/Devices/Secure/{id}";

		#region extended security apis
		/// <summary>
		/// These two checks sit directly under /api/Devices, unlike the Tesira security checks
		/// above under /api/Tesira/System/Security.
		/// </summary>
		public const string GetControlledDevicesExtended = "GET /api/Devices/ControlledDevices";
		public const string IsDeviceControlled = "GET /api/Devices/IsControlled/{id}";
        #endregion

        /// <summary>
        /// The Extended VoIP reads are GETs, while the DeviceVoIP reads above are POSTs. Only the
        /// PUT is the same verb in both sets.
        /// </summary>
        public const string GetDeviceExtendedVoIPCapability = "GET /api/Devices/Extended/VoIP/Capability/{id}";
        public const string GetDeviceExtendedVoIPConfiguration = "GET /api/Devices/Extended/VoIP/Configuration/{id}";
        public const string PutDeviceExtendedVoIPConfiguration = "PUT /api/Devices/Extended/VoIP/Configuration/{id}";

        // Launch Wizard
        public const string PostLaunchRequest = "POST /api/Devices/Launch/{id}";
        /// <summary>
        /// The status check is a POST, and each launch path ends in {id}.
        /// </summary>
        public const string GetLaunchStatus = "POST /api/Devices/Launch/Status/{id}";
        public const string CreateLaunchReport = "POST /api/Devices/Launch/Report/Create/{id}";
        public const string FetchLaunchReport = "POST /api/Devices/Launch/Report/Fetch/{id}";

        // Lookup (IP FROM CSV UPLOAD)
        public const string IPHostUpload = "POST /api/IPHostUpload/ValidateCSV";


        // Login page api endpoints
        public const string Login = "POST /api/Login";
        /// <summary>
        /// Login is a POST while Logout is a GET, and neither path carries a parameter.
        /// </summary>
        public const string Logout = "GET /api/Logout";

        // Mfa
        public const string MFALoginMfa = "POST /api/Login/LoginMfa";
        public const string MFASend = "POST /api/Login/SendMfaCode";

        public const string MFAFormats = "POST /api/Mfa/MfaFormats/User";
        public const string MFAVerificationUser = "POST /api/Mfa/MfaVerification/User";
        public const string MFAFormatsCurrent = "GET /api/Mfa/MfaFormats";
        /// <summary>
        /// The code itself fills the {mfaCode} segment, so it is part of the path text.
        /// </summary>
        public const string MFAVerification = "POST /api/Mfa/MfaVerification/{mfaCode}";
        public const string MFAEnableSMS = "POST /api/Mfa/EnableMfa/SMS";
        public const string MFAEnableEmail = "POST /api/Mfa/EnableMfa/Email";
        /// <summary>
        /// Setting the primary method and removing a method both use the {mfaType} segment, via
        /// POST and DELETE respectively.
        /// </summary>
        public const string MFASetPrimary = "POST /api/Mfa/SetPrimaryMfa/{mfaType}";
        public const string MFARemoveMfa = "DELETE /api/Mfa/{mfaType}";
        public const string MFAIsAuthorized = "POST /api/Mfa/UserIsAuthorized";
        public const string MFAGetGlobal = "GET /api/Mfa/MfaGlobal";
        public const string MFASetGlobal = "POST /api/Mfa/MfaGlobal";
        /// <summary>
        /// The {username} segment is the only user-named placeholder.
        /// </summary>
        public const string MFARemoveAll = "DELETE /api/Mfa/RemoveMfa/{username}";

        // Example
        public const string Example = "GET /api/Example/";
    }
}
