using System;

namespace midaRex.Pos.Synchronization.Listener
{
    /// <summary>
    /// Задержка переподключения POS-листенера со своей нарастающей последовательностью и джиттером.
    /// </summary>
    internal sealed class PosRabbitMqConnectionRetryPolicy
    {
        private const int InitialDelayMilliseconds = 5000;

        // Максимальная задержка - 2 часа.
        private const int MaxDelayMilliseconds = 2 * 60 * 60 * 1000;

        // Минимальная задержка при рассинхроне топологии.
        private const int TopologyMinDelayMilliseconds = 30000;

        private readonly Func<int, int> sampleJitter;
        private readonly object syncRoot = new object();
        private int nextDelayMilliseconds = InitialDelayMilliseconds;

        /// <param name="sampleJitter">Сэмплер джиттера: принимает верхнюю границу, возвращает значение
        /// из полуинтервала [0, верхняя граница).</param>
        public PosRabbitMqConnectionRetryPolicy(Func<int, int> sampleJitter = null)
        {
            // Источник на инстанс листенера со случайным начальным зерном.
            var noiseSource = new Random(Guid.NewGuid().GetHashCode());
            // Default sampler is Random.Next(max), which returns a value in [0, max).
            this.sampleJitter = sampleJitter ?? noiseSource.Next;
        }

        /// <summary>
        /// Следующая задержка переподключения с джиттером. Задержка удваивается геометрически.
        /// </summary>
        public int NextDelayMilliseconds(bool topologyMismatch)
        {
            // Locked because retries and Reset may run on different threads.
            lock (this.syncRoot)
            {
                // On a topology mismatch the wait is at least 30 s, but the doubling still starts
                // from the stored value.
                var baseDelay = topologyMismatch
                    ? Math.Max(TopologyMinDelayMilliseconds, this.nextDelayMilliseconds)
                    : this.nextDelayMilliseconds;

                // Джиттер из отрезка [0, baseDelay / 2].
                var jittered = baseDelay + this.sampleJitter(baseDelay / 2 + 1);
                // Doubling sequence 5 s, 10 s, 20 s ... capped at two hours; the cap also keeps
                // the int from overflowing.
                this.nextDelayMilliseconds = Math.Min(MaxDelayMilliseconds, this.nextDelayMilliseconds * 2);
                return jittered;
            }
        }

        /// <summary>
        /// Сброс последовательности после успешного подключения или прерывания ожидания.
        /// </summary>
        public void Reset()
        {
            lock (this.syncRoot)
            {
                this.nextDelayMilliseconds = InitialDelayMilliseconds;
            }
        }
    }
}
