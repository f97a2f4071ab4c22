/*
 * Describes a document's file type: a type name, an extension, a file filter and the name given to
 * unnamed documents.
 */
namespace MelnoNia.Framework.Data
{
    public interface IDocumentFileInfo
    {
        string FileTypeName { get;  }
        string FileExtension { get; }
        string FileFilter { get; }
        string DefaultFileName { get; }
    }
}
