/*
 * Accumulates elapsed time and call counts per Operation for the ambient scope on the current
 * async flow. Constructing a context makes it current, and Dispose restores the parent. Measure
 * returns a struct whose disposal adds its span and one count to the context that was current when
 * Measure was called. Interlocked is used so concurrent measurements don't lose updates.
 */
using System;
using System.Threading;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public sealed class SyncDiagnosticsContext : IDisposable
	{
		private static readonly AsyncLocal<SyncDiagnosticsContext> Ambient = new AsyncLocal<SyncDiagnosticsContext>();
		private readonly SyncDiagnosticsContext parent;
		private readonly long started = System.Diagnostics.Stopwatch.GetTimestamp();
		/// <summary>
		/// Seven slots, one per Operation value, indexed by its integer value; adding an enum
		/// member requires larger arrays.
		/// </summary>
		private readonly long[] ticks = new long[7], counts = new long[7];

		public SyncDiagnosticsContext() { parent = Ambient.Value; Ambient.Value = this; }
		public static SyncDiagnosticsContext Current => Ambient.Value;
		public double TotalSeconds => (double)(System.Diagnostics.Stopwatch.GetTimestamp() - started)/System.Diagnostics.Stopwatch.Frequency;
		public double Seconds(Operation operation) => (double)Interlocked.Read(ref ticks[(int)operation])/System.Diagnostics.Stopwatch.Frequency;
		public long Count(Operation operation) => Interlocked.Read(ref counts[(int)operation]);
		public static Measurement Measure(Operation operation) => new Measurement(Ambient.Value, operation);
		public void Dispose() => Ambient.Value = parent;
		public enum Operation { Import, Export, CompanyLock, Connection, Sql, Commit, Settings }
		public readonly struct Measurement : IDisposable
		{
			private readonly SyncDiagnosticsContext context;
			private readonly Operation operation;
			private readonly long start;
			/// <summary>
			/// With no ambient context, the measurement records nothing and never reads the clock.
			/// </summary>
			internal Measurement(SyncDiagnosticsContext context, Operation operation) { this.context = context; this.operation = operation; start = context == null ? 0 : System.Diagnostics.Stopwatch.GetTimestamp(); }
			public void Dispose() { if (context == null) return; Interlocked.Add(ref context.ticks[(int)operation], System.Diagnostics.Stopwatch.GetTimestamp()-start); Interlocked.Increment(ref context.counts[(int)operation]); }
		}
	}
}
