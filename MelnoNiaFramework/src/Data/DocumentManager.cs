/*
 * Creates, loads and saves documents of one type through a DocumentSerializer, and keeps the
 * loaded document as ActiveDocument. Create and Load raise BeforeDocumentLoaded first. On success
 * they either make the result active through ReplaceActiveDocument or raise AfterDocumentLoaded
 * directly, so AfterDocumentLoaded fires once per successful call either way. Create writes the
 * new document through Save. Failures become DocumentLoadFailed or DocumentSaveFailed events when
 * a handler is attached; otherwise the exception propagates to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MelnoNia.Framework.Data
{
    /// <summary>
    /// T needs a parameterless constructor because Create builds a fresh, empty document with new
    /// T() instead of reading one from disk.
    /// </summary>
    public class DocumentManager<T> where T : Document, new()
    {
        //! Constructor
        public DocumentManager(DocumentSerializer<T> serializer)
        {
            Documents = new List<T>();
            ActiveDocument = null;
            Serializer = serializer;
        }

        //! Properties
        public List<T> Documents { get; private set; }
        public T ActiveDocument { get; set; }
        private DocumentSerializer<T> Serializer { get; set; }
        public string LastDocument { get; set; }

        //! Methods
        //! - Create a new document at the given path
        public virtual T Create(string filePath, bool setAsActiveDocument = true)
        {
            T document = null;
            // BeforeDocumentLoaded is raised even when filePath is empty; in that case nothing is
            // created, no further event follows and null is returned.
            RaiseBeforeDocumentLoaded(new DocumentManagerEventArgs<T>() { DocumentManager = this });

            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    document = new T();
                }
                catch (Exception e)
                {
                    // A throwing constructor is reported like a load error, but only when a
                    // DocumentLoadFailed handler exists; otherwise the exception is rethrown to
                    // the caller.
                    if (DocumentLoadFailed != null)
                    {
                        document = null;
                        RaiseDocumentLoadFailed(
                            new DocumentManagerEventArgs<T>()
                            {
                                DocumentManager = this,
                                FileName = filePath,
                                Exception = e.Message
                            });
                    }
                    else
                        throw;
                }
            }

            if (document != null)
            {
                // SetPath gives the document its location, then Save writes it and clears
                // IsModified. A document whose GetContents returns an empty string is not written
                // by the base serializer.
                document.SetPath(filePath);
                Save(document, filePath);

                if (setAsActiveDocument)
                    ReplaceActiveDocument(document);
                else
                    RaiseAfterDocumentLoaded(new DocumentManagerEventArgs<T>() { DocumentManager = this, Document = document });
            }
            return document;
        }

        //! - Load a document
        public virtual T Load(string filePath, bool setAsActiveDocument = true)
        {
            RaiseBeforeDocumentLoaded(new DocumentManagerEventArgs<T>() { DocumentManager = this });

            // Build a new document from saved data
            T document = null;
            // A missing file raises no failure event: only BeforeDocumentLoaded has fired, and
            // null is returned.
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                try
                {
                    // The base DocumentSerializer.Deserialize catches its own exceptions and
                    // returns null, so with it an unreadable file also ends in a null result
                    // without DocumentLoadFailed.
                    document = Serializer.Deserialize(filePath);
                }
                catch (Exception e)
                {
                    if (DocumentLoadFailed != null)
                    {
                        document = null;
                        RaiseDocumentLoadFailed(
                            new DocumentManagerEventArgs<T>()
                            {
                                DocumentManager = this,
                                FileName = filePath,
                                Exception = e.Message
                            });
                    }
                    else
                        throw e;
                }
            }

            if (document != null)
            {
                // A document just read matches the file on disk, so it starts unmodified.
                document.IsModified = false;

                if (setAsActiveDocument)
                    ReplaceActiveDocument(document);
                else
                    RaiseAfterDocumentLoaded(new DocumentManagerEventArgs<T>() { DocumentManager = this, Document = document });
            }
            return document;
        }

        //! - Save an existing document
        public void Save(T document = null, string filePath = null)
        {
            // With no document given, the active one is saved; with neither, the call does
            // nothing.
            if (document == null)
                document = ActiveDocument;

            if (document != null)
            {
                // A non-empty filePath moves the document to that path before writing, splitting
                // it the same way as Document.SetPath.
                if (!string.IsNullOrEmpty(filePath))
                {
                    document.FilePath = Path.GetDirectoryName(filePath);
                    document.FileName = Path.GetFileName(filePath);
                    document.Title = Path.GetFileNameWithoutExtension(filePath);
                }
                // A document that has never been given both a directory and a file name is not
                // written, and no event is raised.
                if (!string.IsNullOrEmpty(document.FilePath) && !string.IsNullOrEmpty(document.FileName))
                {
                    try
                    {
                        // A throw from a BeforeDocumentSaved handler lands in the same catch as a
                        // serializer failure. IsModified is cleared only after Serialize returns,
                        // so a failed write leaves the flag as it was.
                        RaiseBeforeDocumentSaved(new DocumentManagerEventArgs<T>() { DocumentManager = this, Document = document });
                        Serializer.Serialize(document);
                        document.IsModified = false;
                        RaiseAfterDocumentSaved(new DocumentManagerEventArgs<T>() { DocumentManager = this, Document = document });
                    }
                    catch (Exception e)
                    {
                        if (DocumentSaveFailed != null)
                        {
                            // The failure event carries only the file name, not its directory.
                            RaiseDocumentSaveFailed(
                                new DocumentManagerEventArgs<T>()
                                {
                                    DocumentManager = this,
                                    FileName = document.FileName,
                                    Exception = e.Message
                                });
                        }
                        else
                            throw;
                    }
                }
            }
        }

        //! - Save a backup document
        public void SaveBackup(T document, string filePath)
        {
            if (document != null && !string.IsNullOrEmpty(filePath))
            {
                // The document keeps its own path; only this write goes to the backup path.
                var documentFilePath = document.FilePath;
                var documentFileName = document.FileName;
                document.FilePath = Path.GetDirectoryName(filePath);
                document.FileName = Path.GetFileName(filePath);

                try
                {
                    Serializer.Serialize(document);
                }
                catch (Exception)
                {
                    // If the backup save fails, we shouldn't throw an exception.
                    // It's better to ignore this and allow the process to go forward.
                }
                // The restore runs after the catch, so the original location comes back even when
                // the backup write fails. Title and IsModified are not touched, so a backup does
                // not mark the document as saved.
                document.FilePath = documentFilePath;
                document.FileName = documentFileName;
            }
        }

        //! - Update with the active document
        public void ReplaceActiveDocument(T document)
        {
            // The previous document is dropped without any check of IsModified, so callers must
            // save unsaved changes first. After this call, Documents holds just the new document.
            Documents.Clear();
            ActiveDocument = null;

            Documents.Add(document);
            ActiveDocument = document;

            RaiseAfterDocumentLoaded(new DocumentManagerEventArgs<T>() { DocumentManager = this, Document = document });
        }

        //! Events
        public event EventHandler<DocumentManagerEventArgs<T>> BeforeDocumentLoaded;
        /// <summary>
        /// Each Raise method is protected so subclasses can fire the event; with no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        protected void RaiseBeforeDocumentLoaded(DocumentManagerEventArgs<T> eventArgs)
        {
            BeforeDocumentLoaded?.Invoke(this, eventArgs);
        }

        public event EventHandler<DocumentManagerEventArgs<T>> DocumentLoadFailed;
        protected void RaiseDocumentLoadFailed(DocumentManagerEventArgs<T> eventArgs)
        {
            DocumentLoadFailed?.Invoke(this, eventArgs);
        }

        public event EventHandler<DocumentManagerEventArgs<T>> AfterDocumentLoaded;
        protected void RaiseAfterDocumentLoaded(DocumentManagerEventArgs<T> eventArgs)
        {
            AfterDocumentLoaded?.Invoke(this, eventArgs);
        }

        public event EventHandler<DocumentManagerEventArgs<T>> BeforeDocumentSaved;
        protected void RaiseBeforeDocumentSaved(DocumentManagerEventArgs<T> eventArgs)
        {
            BeforeDocumentSaved?.Invoke(this, eventArgs);
        }

        public event EventHandler<DocumentManagerEventArgs<T>> DocumentSaveFailed;
        protected void RaiseDocumentSaveFailed(DocumentManagerEventArgs<T> eventArgs)
        {
            DocumentSaveFailed?.Invoke(this, eventArgs);
        }

        public event EventHandler<DocumentManagerEventArgs<T>> AfterDocumentSaved;
        protected void RaiseAfterDocumentSaved(DocumentManagerEventArgs<T> eventArgs)
        {
            AfterDocumentSaved?.Invoke(this, eventArgs);
        }
    }

    /// <summary>
    /// Not every field is filled. Successful loads and saves set Document. Failures set FileName
    /// and the exception's Message text. BeforeDocumentLoaded sets only DocumentManager.
    /// </summary>
    public class DocumentManagerEventArgs<T> : EventArgs where
        T : Document, new()
    {
        public DocumentManager<T> DocumentManager { get; set; }
        public T Document { get; set; }
        public string FileName { get; set; }
        public string Exception { get; set; }
    }
}
