/*
 * Reads and writes documents in a binary layout. The file holds a header written and checked by
 * FileHeader, then a four-byte big-endian count of uncompressed bytes, then the document text as
 * UTF-8 compressed with GZip. Subclasses supply FileHeader and convert between a document and its
 * text through GetContents and CreateDocument. Serialize and Deserialize handle only the framing
 * around that text.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace MelnoNia.Framework.Data
{
    /// <summary>
    /// ReadHeader must leave the stream right after the header, because Deserialize reads the
    /// length from the current position; returning false makes Deserialize return null.
    /// </summary>
    public interface IDocumentFileHeader
    {
        string Tag { get; }
        bool ReadHeader(FileStream fileStream);
        void WriteHeader(FileStream fileStream);
    }

    public abstract class DocumentSerializer<T> where T : Document
    {
        public IDocumentFileHeader FileHeader { get; protected set; }

        public virtual void Serialize(T document)
        {
            if (document != null)
            {
                string buffer = GetContents(document);

                // Empty text writes nothing, leaves any existing file untouched and reports no
                // error.
                if (string.IsNullOrEmpty(buffer))
                    return;

                // Save the buffer in a compressed format
                byte[] uncompressedBytes = Encoding.UTF8.GetBytes(buffer);
                // FileMode.Create overwrites an existing file. CompletePath must be non-null here,
                // which DocumentManager.Save checks before calling.
                using (FileStream fileStream = new FileStream(document.CompletePath, FileMode.Create))
                {
                    // Write out a header for the file
                    FileHeader.WriteHeader(fileStream);

                    // Write the byte length of the string
                    byte[] lengthBytes = BitConverter.GetBytes(uncompressedBytes.Length);
                    // The length is stored big-endian on any machine. For example, 300 bytes
                    // (0x0000012C) is written as 00 00 01 2C, after reversing on little-endian
                    // hosts.
                    if (BitConverter.IsLittleEndian)
                        Array.Reverse(lengthBytes);

                    fileStream.Write(lengthBytes, 0, lengthBytes.Length);

                    // Disposing the GZip stream flushes the compressed tail. It also closes
                    // fileStream, which the outer using then disposes again.
                    using (GZipStream gzipStream = new GZipStream(fileStream, CompressionLevel.Optimal))
                    {
                        // Do compression
                        gzipStream.Write(uncompressedBytes, 0, uncompressedBytes.Length);
                    }
                }
            }
        }

        public virtual T Deserialize(string filePath)
        {
            T document = null;

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    if (FileHeader.ReadHeader(fileStream))
                    {
                        // Read the byte length of the string
                        byte[] lengthBytes = new byte[4];
                        // The write is mirrored here: the four bytes are reversed back on
                        // little-endian hosts before conversion.
                        fileStream.Read(lengthBytes, 0, 4);

                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(lengthBytes);

                        int decompressedLength = BitConverter.ToInt32(lengthBytes, 0);

                        // Decompress into a buffer of that size
                        byte[] uncompressedBytes = new byte[decompressedLength];
                        using (GZipStream gzipStream = new GZipStream(fileStream, CompressionMode.Decompress))
                        {
                            int totalRead = 0;
                            // GZipStream.Read may return fewer bytes than asked, so the loop keeps
                            // reading until the recorded length is filled. If the data ends early,
                            // the remaining bytes stay zero.
                            while (totalRead < decompressedLength)
                            {
                                int bytesRead = gzipStream.Read(uncompressedBytes, totalRead, decompressedLength - totalRead);
                                if (bytesRead == 0)
                                    break;
                                totalRead += bytesRead;
                            }
                        }

                        // Convert back to string
                        string buffer = Encoding.UTF8.GetString(uncompressedBytes);

                        // Build the document from the buffer
                        document = CreateDocument(buffer, filePath);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure returns null instead of throwing. That includes a missing file, a
                // short read, corrupt data, or an exception from CreateDocument.
                document = null;
            }
            return document;
        }

        public abstract T CreateDocument(string fileContents, string filePath);
        public abstract string GetContents(T document);
    }
}
