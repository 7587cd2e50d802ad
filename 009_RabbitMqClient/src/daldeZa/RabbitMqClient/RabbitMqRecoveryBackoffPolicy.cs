namespace daldeZa.RabbitMqClient
{
    using System;

    /// <summary>
    /// The connection recovery back-off policy.
    /// The delay between the recovery attempts grows from the initial
    /// interval up to the maximum one with optional random jitter added on the top
    /// to de-correlate the retries coming from multiple nodes at the same moment.
    /// </summary>
    internal sealed class RabbitMqRecoveryBackoffPolicy
    {
        /// <summary>
        /// One instance shared by all policies so that jitter values across instances come from a
        /// single sequence; Random is not thread-safe, so every use is locked.
        /// </summary>
        private static readonly Random JitterRandom = new Random();

        /// <summary>
        /// Kept as a delegate so the jitter source is separate from the delay arithmetic; the
        /// constructor always sets it to NextJitter.
        /// </summary>
        private readonly Func<TimeSpan, TimeSpan> jitter;

        private int attempt;

        /// <summary>
        /// Initializes a new instance of the <see cref="RabbitMqRecoveryBackoffPolicy"/> class.
        /// </summary>
        /// <param name="initialInterval">The standard delay between the recovery attempts.</param>
        /// <param name="maxInterval">The upper limit of the delay between the recovery attempts.</param>
        /// <param name="maxJitter">The upper limit of the random addition to the ceiling interval.</param>
        public RabbitMqRecoveryBackoffPolicy(TimeSpan initialInterval, TimeSpan maxInterval, TimeSpan maxJitter)
        {
            if (initialInterval <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(initialInterval), "The initial interval must be positive.");
            }

            // Equal values are allowed; together with zero jitter they leave IsEnabled false.
            if (maxInterval < initialInterval)
            {
                throw new ArgumentOutOfRangeException(nameof(maxInterval), "The maximum interval must not be shorter than the initial one.");
            }

            if (maxJitter < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(maxJitter), "The jitter must not be negative.");
            }

            this.InitialInterval = initialInterval;
            this.MaxInterval = maxInterval;
            this.MaxJitter = maxJitter;
            this.jitter = NextJitter;
        }

        /// <summary>
        /// Gets the standard delay between the recovery attempts.
        /// </summary>
        public TimeSpan InitialInterval { get; }

        /// <summary>
        /// Gets the upper limit of the delay between the recovery attempts.
        /// </summary>
        public TimeSpan MaxInterval { get; }

        /// <summary>
        /// Gets the upper limit of the random addition to the ceiling interval.
        /// </summary>
        public TimeSpan MaxJitter { get; }

        /// <summary>
        /// Gets a value indicating whether the recovery back-off is configured.
        /// When the policy is disabled the <see cref="InitialInterval"/> is used for all recovery attempts.
        /// </summary>
        public bool IsEnabled => this.MaxInterval > this.InitialInterval || this.MaxJitter > TimeSpan.Zero;

        /// <summary>
        /// Gets the interval before the next recovery attempt and counts the attempt.
        /// Once the ceiling is reached the interval is produced by the <see cref="GetCeilingInterval"/> method.
        /// </summary>
        /// <returns>The amount of milliseconds between the attempts represented as a time span.</returns>
        public TimeSpan GetNextInterval()
        {
            // The first failure gives 2, so the first computed delay is already twice the initial
            // interval; the initial interval itself is applied on subscribe and after a reset.
            var currentAttempt = System.Threading.Interlocked.Increment(ref this.attempt) + 1;
            // Caps the multiplier just past the ceiling so the multiplication cannot overflow
            // however many attempts pile up. For example, with initial 5 s and max 12 s the cap is
            // 12/5 + 1 = 3 in whole ticks, giving 10 s and then the ceiling.
            var maxMultiplier = (this.MaxInterval.Ticks / this.InitialInterval.Ticks) + 1;
            var multiplier = Math.Min(currentAttempt, maxMultiplier);

            var interval = TimeSpan.FromTicks(this.InitialInterval.Ticks * multiplier);
            // A product equal to MaxInterval also goes to the ceiling path, so it receives jitter
            // as well.
            if (interval < this.MaxInterval)
            {
                return interval;
            }

            return this.GetCeilingInterval();
        }

        /// <summary>
        /// Gets the ceiling interval between the recovery attempts with the optional
        /// random jitter added to it.
        /// </summary>
        /// <returns>The amount of milliseconds between the attempts represented as a time span.</returns>
        public TimeSpan GetCeilingInterval()
        {
            // Zero jitter returns exactly MaxInterval, without touching the shared Random.
            if (this.MaxJitter <= TimeSpan.Zero)
            {
                return this.MaxInterval;
            }

            return this.MaxInterval + this.jitter(this.MaxJitter);
        }

        /// <summary>
        /// Resets the recovery attempt history of the policy.
        /// </summary>
        public void Reset() => System.Threading.Interlocked.Exchange(ref this.attempt, 0);

        private static TimeSpan NextJitter(TimeSpan maxJitter)
        {
            double fraction;
            lock (JitterRandom)
            {
                fraction = JitterRandom.NextDouble();
            }

            // NextDouble is below 1, so the jitter is in [0, maxJitter). For example, 2 s with
            // 0.25 gives 0.5 s.
            return TimeSpan.FromTicks((long)(maxJitter.Ticks * fraction));
        }
    }
}
