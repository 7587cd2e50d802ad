/*
 * Exception that carries only a message string, with no inner exception.
 */
using System;

namespace midaRex.Pos.Synchronization.FileUpload
{
    class FileUploadException : Exception
    {
        public FileUploadException(string message) : base(message) { }
    }
}
