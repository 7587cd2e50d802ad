/*
 * Turns an exception and all its inner exceptions into one line. Each entry is the full type name,
 * followed by the message when there is one. Entries are visited depth first and joined with " >
 * ".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RabbitMqClient
{
    /// <summary>
    /// Flattens an exception object graph into one diagnostic line. Framework wrappers may place the useful cause in InnerException, AggregateException, InnerExceptions, or both.
    /// </summary>
    public static class RabbitMqExceptionTree
    {
        private const int MaxDepth = 10;

        public static string Describe(Exception exception)
        {
            if (exception == null)
            {
                return string.Empty;
            }
            var parts = new List<string>();
            // The visited set stops cycles and stops an exception reached twice from being printed
            // twice.
            Collect(exception, parts, new HashSet<Exception>(), 0);
            return string.Join(" > ", parts);
        }

        private static void Collect(Exception exception, List<string> parts, HashSet<Exception> visited, int depth)
        {
            // Depths 0 to 10 are printed, so at most eleven nested levels appear on any one path.
            if (exception == null || depth > MaxDepth || !visited.Add(exception))
            {
                return;
            }
            var type = exception.GetType().FullName;
            parts.Add(string.IsNullOrWhiteSpace(exception.Message) ? type : type + ": " + exception.Message);
            foreach (var inner in GetInners(exception))
            {
                Collect(inner, parts, visited, depth + 1);
            }
        }

        private static IEnumerable<Exception> GetInners(Exception exception)
        {
            if (exception is AggregateException aggregate)
            {
                // Flatten pulls the inner exceptions of nested aggregates up into one list, so a
                // nested aggregate's own message is not printed. Aggregate(IOException) therefore
                // yields "System.AggregateException: msg > System.IO.IOException: msg".
                return aggregate.Flatten().InnerExceptions;
            }
            return exception.InnerException == null
                       ? Enumerable.Empty<Exception>()
                       : new[] { exception.InnerException };
        }
    }
}
