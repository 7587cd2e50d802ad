// Stand-in for the SequentialGuid library, which is not served: a generator of Guids whose text
// form sorts by creation time (UTC ticks first, then machine, process and a running counter).
using System;
using System.Diagnostics;
using System.Threading;

namespace SequentialGuid
{
    public sealed class SequentialGuidGenerator
    {
        public static SequentialGuidGenerator Instance { get; } = new SequentialGuidGenerator();

        private readonly byte[] machinePid = new byte[5];
        private int increment;

        private SequentialGuidGenerator()
        {
            var machineHash = Environment.MachineName.GetHashCode();
            var pid = Process.GetCurrentProcess().Id;
            machinePid[0] = (byte)(machineHash >> 16);
            machinePid[1] = (byte)(machineHash >> 8);
            machinePid[2] = (byte)machineHash;
            machinePid[3] = (byte)(pid >> 8);
            machinePid[4] = (byte)pid;
            increment = new Random().Next(0, 0xFFFFFF);
        }

        public Guid NewGuid()
        {
            return NewGuid(DateTime.UtcNow.Ticks);
        }

        public Guid NewGuid(long ticks)
        {
            var counter = Interlocked.Increment(ref increment) & 0xFFFFFF;
            var tail = new byte[8];
            Array.Copy(machinePid, tail, 5);
            tail[5] = (byte)(counter >> 16);
            tail[6] = (byte)(counter >> 8);
            tail[7] = (byte)counter;
            // Guid(int, short, short, byte[]) prints a, b, c first and in big-endian order, so the
            // text form starts with the ticks.
            return new Guid((int)(ticks >> 32), (short)(ticks >> 16), (short)ticks, tail);
        }
    }
}
