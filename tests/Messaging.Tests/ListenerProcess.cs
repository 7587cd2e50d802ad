using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;

namespace Messaging.Tests
{
    /// <summary>
    /// Starts <see cref="ListenerProgram"/> (this test assembly run as a program) and reads what it
    /// reports.
    /// </summary>
    internal sealed class ListenerProcess : IDisposable
    {
        private readonly Process process;
        private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

        public ListenerProcess(string queueName, string privateKey = null, string publicKey = null)
        {
            var program = typeof(ListenerProgram).Assembly.Location;
            var arguments = $"\"{program}\" listen {queueName}" + (privateKey == null ? string.Empty : $" {privateKey} {publicKey}");
            process = new Process
            {
                StartInfo = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    WorkingDirectory = Path.GetDirectoryName(program),
                },
            };
            process.OutputDataReceived += (_, e) => { if (e.Data != null) lines.Add(e.Data); };
            process.ErrorDataReceived += (_, e) => { if (e.Data != null) lines.Add("error " + e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        /// Waits for the listener to consume; false with its error output when it did not in time.
        public bool WaitReady(TimeSpan wait, out string output)
        {
            output = string.Empty;
            while (lines.TryTake(out var line, wait))
            {
                if (line == "ready")
                {
                    return true;
                }

                output += line + Environment.NewLine;
            }

            return false;
        }

        /// The next request the listener got, or null when none came in time.
        public string TakeReceived(TimeSpan wait)
        {
            while (lines.TryTake(out var line, wait))
            {
                if (line.StartsWith("received ", StringComparison.Ordinal))
                {
                    return line.Substring("received ".Length);
                }
            }

            return null;
        }

        public void Dispose()
        {
            // Closing its input stops the listener, which then deletes its queue.
            process.StandardInput.Close();
            if (!process.WaitForExit(15_000))
            {
                process.Kill();
            }

            process.Dispose();
        }
    }
}
