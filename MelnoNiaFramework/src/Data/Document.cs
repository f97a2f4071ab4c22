/*
 * Holds where a document lives on disk as a directory, a file name and a title. It combines the
 * directory and file name into a full path only when both are set. SetPath splits one full path
 * into the three parts. IsUnNamed treats a document as unnamed when it has no full path, or when
 * its name without extension equals DefaultFileName.
 */
using System.IO;

namespace MelnoNia.Framework.Data
{
    public abstract class Document : IDocumentFileInfo
    {
        public virtual string FileTypeName { get; protected set; }
        public virtual string FileExtension { get; protected set; }
        public virtual string FileFilter { get; protected set; }

        public virtual string DefaultFileName { get; protected set; } = "Untitled";
        public string FilePath { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string Title { get; set; }

        /// <summary>
        /// Example: FileName "Untitled.txt" with the default DefaultFileName makes this true even
        /// when FilePath is set.
        /// </summary>
        public bool IsUnNamed => (string.IsNullOrEmpty(CompletePath) || (Path.GetFileNameWithoutExtension(FileName) == DefaultFileName));

        public string CompletePath
        {
            get
            {
                string completePath = null;
                if (!string.IsNullOrEmpty(FilePath) && !string.IsNullOrEmpty(FileName))
                {
                    completePath = Path.Combine(FilePath, FileName);
                }
                return completePath;
            }
        }
        public virtual bool IsModified { get; set; }

        public void SetPath(string filePath)
        {
            // Giving the same full path again changes nothing, so Title is only reset when the
            // path really changes.
            if (filePath != CompletePath)
            {
                FilePath = Path.GetDirectoryName(filePath);
                FileName = Path.GetFileName(filePath);
                Title = Path.GetFileNameWithoutExtension(filePath);
            }
        }
    }
}
