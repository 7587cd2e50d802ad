/*
 * A MemoryStream that throws LimitedStreamException once its content has grown beyond maxSize; the
 * constructor replaces the 500 initializer.
 */
using System.IO;

namespace jalneLio.Common
{
	internal sealed class LimitedStream : MemoryStream
	{
		private readonly int maxSize = 500;

		public LimitedStream(int maxSize)
		{
			this.maxSize = maxSize;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			// The check uses the length before this write, so the last accepted write can push the
			// content past maxSize and only the next write throws. Example: with maxSize 10 and
			// length 8, a 5-byte write succeeds (length 13), then the next write throws.
			if (this.Length > maxSize)
			{
				throw new LimitedStreamException($"Buffer Length={this.Length}, maxLengthLimit={maxSize}");
			}
			base.Write(buffer, offset, count);
		}
	}
}
