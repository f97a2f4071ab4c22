/*
 * Carries a report type and credentials, both defaulting to non-null empty values.
 */
namespace Solstice.Common.Models
{
    using MelnoNia.Framework.Models;

    public class LaunchReportRequestModel
    {
        public string ReportType { get; set; } = string.Empty;
        public CredentialsModel Credentials { get; set; } = new CredentialsModel();
    }
}
