using System.Text;

using System.IO;

namespace MelnoNia.Framework.Data
{
    /// <summary>
    /// Abstract class for identifying and setting up document file headers.
    /// </summary>
    public abstract class DocumentFileHeader : IDocumentFileHeader
    {
        #region Fields
        /// <summary>
        /// The identifier tag for this specific class. *Required.*
        /// </summary>
        public abstract string Tag { get; }
        #endregion

        #region IDocumentFileHeader Implementation
        /// <summary>
        /// Virtual Method to read the file header identifier and initialize the file handle to the expected index...
        /// </summary>
        /// <param name="fileStream">The file stream to use to seek and read the header characteristics.</param>
        /// <returns>True if the header is valid - false if not.</returns>
        public virtual bool ReadHeader(FileStream fileStream)
        {
            bool isValidHeader = false;
            byte[] reader = new byte[4];
            // A short read at the end of the file leaves zero bytes in the buffer, and those do
            // not match a real tag.
            fileStream.Read(reader, 0, 4);
            // Exactly 4 bytes are compared, so Tag has to encode to 4 UTF-8 bytes. A longer or
            // multibyte tag never matches, and the stream stays just past the header either way.
            if (Encoding.UTF8.GetString(reader) == Tag)
            {
                isValidHeader = true;
            }
            return isValidHeader;
        }

        /// <summary>
        /// Virtual Method to write the header identifier with the specialized tag.
        /// </summary>
        /// <param name="fileStream">The file stream to use to write the header characteristics.</param>
        public virtual void WriteHeader(FileStream fileStream)
        {
            // The write uses Tag's full UTF-8 length, while ReadHeader reads only 4 bytes, so the
            // two agree only for a 4-byte tag.
            byte[] bytes = Encoding.UTF8.GetBytes(Tag);
            fileStream.Write(bytes,0, bytes.Length);
        }
        #endregion
    }
}
