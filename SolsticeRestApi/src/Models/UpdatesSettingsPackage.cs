namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model to hold the update settings package
    /// </summary>
    public class UpdatesSettingsPackage
	{
        /// <summary> Gets or sets update settings </summary>
        public UpdatesSettings Settings { get; set; } = new UpdatesSettings();
    }
}
