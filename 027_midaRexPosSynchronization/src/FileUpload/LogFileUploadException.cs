/*
 * Exception that carries only a message, passed straight to the base Exception.
 */
using System;

namespace midaRex.Pos.Synchronization.FileUpload
{
    internal class LogFileUploadException : Exception
    {
        public LogFileUploadException(string message) : base(message) { }
    }
}
