/*
 * Joins an exception's message and stack trace into one "Error:...; StackTrace:...;" string.
 */
using System;

namespace midaRex.Pos.Synchronization
{
    public static class SyncUtils
    {
        public static string GetErrorMessage(Exception e)
        {
            return @"Error:" + e.Message + @"; StackTrace:" + e.StackTrace + @";";
        }
    }
}
