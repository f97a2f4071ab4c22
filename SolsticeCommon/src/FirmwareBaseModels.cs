/*
 * Data shapes for firmware metadata. FirmwareType ties a device type to a file extension and a
 * folder name. FirmwareCloudModel holds cloud metadata as strings, with a copy constructor and
 * case-insensitive Kind tests. FirmwareInformation is a smaller view that can be built from either
 * model plus a removable flag, and FirmwareInformationWithFilePath adds a disk location to that
 * view.
 */
namespace Solstice.Common
{
    using System;
    using System.ComponentModel.DataAnnotations;

    // only used to identify extension and foldername - nothing else
    public class FirmwareType
    {
        public eDeviceType DeviceTypeEnum { get; set; }
        public string Extension { get; set; }
        public string FirmwareFolder { get; set; }
        public bool Downloadable { get; set; }
    }

    public class FirmwareCloudModel
    {
        public string Version { get; set; } = string.Empty;
        public string ReleaseDate { get; set; }
        public string LastUploadDate { get; set; }
        public string ReleaseNotes { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to the enum member's name as text, so notes format is compared and stored as a
        /// string, not as the enum.
        /// </summary>
        public string ReleaseNotesType { get; set; } = eReleaseNotesType.Text.ToString();
        public string BlobReference { get; set; } = string.Empty;
        public Guid FirmwareId { get; set; } = Guid.Empty;
        public string FilePath { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string ReleaseName { get; set; } = string.Empty;
        public string  Kind { get; set; } = string.Empty; //Tesira  
        /// <summary>
        /// Kept as text, default "false", so it can pass through CSV rows unchanged.
        /// </summary>
        public string  Deprecated { get; set; } = "false"; //Bool  used to check   

        public FirmwareCloudModel() { }
        public FirmwareCloudModel(FirmwareCloudModel model)
        {
            Version = model.Version;
            ReleaseDate = model.ReleaseDate;
            LastUploadDate = model.LastUploadDate;
            ReleaseNotes = model.ReleaseNotes;
            ReleaseNotesType = model.ReleaseNotesType;
            BlobReference = model.BlobReference;
            FirmwareId = model.FirmwareId;
            FilePath = model.FilePath;
            FileName = model.FileName;
            ReleaseName = model.ReleaseName;
            Kind = model.Kind;
            Deprecated = model.Deprecated;
        }

        /// <summary>
        /// A null or blank Kind makes all three checks false, and case is ignored, so "Tesira" and
        /// "TESIRA" both count.
        /// </summary>
        public bool IsTesiraFile { get { return !string.IsNullOrWhiteSpace(Kind) && Kind.Equals("tesira", StringComparison.OrdinalIgnoreCase); } }
        public bool IsDevioFile { get { return !string.IsNullOrWhiteSpace(Kind) && Kind.Equals("devio", StringComparison.OrdinalIgnoreCase); } }
        public bool IsAtomFile { get { return !string.IsNullOrWhiteSpace(Kind) && Kind.Equals("atom", StringComparison.OrdinalIgnoreCase); } }
    }

    public class FirmwareInformation
    {
        public string FileName { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string ReleaseNotes { get; set; } = string.Empty;
        public string NotesFormat { get; set; } = string.Empty;
        public string ReleaseDate { get; set; } = string.Empty;   //it would be nice to make this a date time, but would take effort
        public string Kind { get; set; } = string.Empty;   //device kind
        public bool IsRemovable { get; set; }
        public FirmwareInformation() { }
        public FirmwareInformation(FirmwareInformation other)
        {
            if (other != null)
            {
                FileName = other.FileName;
                Version = other.Version;
                ReleaseNotes = other.ReleaseNotes;
                NotesFormat = other.NotesFormat;
                ReleaseDate = other.ReleaseDate;
                Kind = other.Kind;
                IsRemovable = other.IsRemovable;
            }
        }
        /// <summary>
        /// A null model leaves every string empty, but isRemovable is still applied.
        /// </summary>
        public FirmwareInformation(FirmwareCloudModel other, bool isRemovable)
        {
            if (other != null)
            {
                FileName = other.FileName;
                Version = other.Version;
                ReleaseNotes = other.ReleaseNotes;
                // The cloud model's ReleaseNotesType becomes NotesFormat; the names differ but the
                // value is the same.
                NotesFormat = other.ReleaseNotesType;
                ReleaseDate = other.ReleaseDate;
                Kind = other.Kind;
            }
            IsRemovable = isRemovable;
        }
    }

    public class FirmwareInformationWithFilePath : FirmwareInformation
    {
        public string FilePath { get; set; } = string.Empty;
        public FirmwareInformationWithFilePath() {}
        public FirmwareInformationWithFilePath(FirmwareInformationWithFilePath other) : base(other)
        {
            FilePath = other.FilePath;
        }
        /// <summary>
        /// The base copy skips a null source, so a null other leaves all inherited fields empty
        /// while FilePath is still set.
        /// </summary>
        public FirmwareInformationWithFilePath(FirmwareInformation other, string filePath) : base(other)
        {
            FilePath = filePath;
        }
        /// <summary>
        /// An entry with no version, or with no model at all, is marked removable.
        /// </summary>
        public FirmwareInformationWithFilePath(FirmwareCloudModel other, string filePath) : base(other, string.IsNullOrWhiteSpace(other?.Version))
        {
            FilePath = filePath;
        }
    }
}
