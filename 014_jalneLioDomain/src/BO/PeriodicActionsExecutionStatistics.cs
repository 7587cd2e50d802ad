namespace jalneLio.Domain.BO
{
    using System;
    using System.Linq;

    using Common;
    using Common.Domain.BO.DB;

    using Brarovo.Framework.Common.Helpers;

    /// <summary>
    /// Общая статистика выполнения периодических действий для организации; за час.
    /// </summary>
    public class PeriodicActionsExecutionStatistics : BaseRevisionEntity, ICompanyIdLinkedEntity, IMigratableToNetwork
    {
        #region static fields

        /// <summary>
        /// Время соответствующее наивысшему рангу.
        /// </summary>
        public static readonly TimeSpan MaxRankTime = TimeSpan.FromMinutes(31);

        /// <summary>
        /// Соответствие ранга диапазонам времени.
        /// </summary>
        private static readonly (TimeSpan ExecutionTime, int Rank)[] Ranks =
        {
            // Ранг 6
            (ExecutionTime: MaxRankTime, Rank: MaxRank),
            // Ранг 5
            (ExecutionTime: TimeSpan.FromMinutes(15), Rank: 5),
            // Ранг 4
            (ExecutionTime: TimeSpan.FromMinutes(10), Rank: 4),
            // Ранг 3
            (ExecutionTime: TimeSpan.FromMinutes(5), Rank: 3),
            // Ранг 2
            (ExecutionTime: TimeSpan.FromMinutes(2), Rank: 2),
            // Ранг 1
            (ExecutionTime: TimeSpan.FromSeconds(30), Rank: 1),
            // Ранг 0
            (ExecutionTime: TimeSpan.FromMilliseconds(-1), Rank: 0)
        };

        /// <summary>
        /// Максимальное значение тайм-спана. Константа нужна для недопуска переполнения поля БД.
        /// </summary>
        private static readonly TimeSpan MaxTimeSpan = TimeSpan.FromMilliseconds(int.MaxValue);

        /// <summary>
        /// Максимально возможный ранг.
        /// </summary>
        public const int MaxRank = 6;

        #endregion

        #region protected constructors

        protected PeriodicActionsExecutionStatistics()
        {
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Основной конструктор
        /// </summary>
        /// <param name="companyId">ID Компании</param>
        /// <param name="whenStarted">Время начала операции</param>
        /// <param name="executionMode">Способ запуска</param>
        /// <param name="executionResult">Результат получения лока</param>
        /// <param name="isActual">Статистик актуальна</param>
        public PeriodicActionsExecutionStatistics(short companyId, DateTime whenStarted, PeriodicActionExecutionMode executionMode, PeriodicActionExecutionResult executionResult, bool isActual = true)
        : this(companyId, whenStarted, SystemTime.Now - whenStarted, executionMode, executionResult, isActual)
        {
        }

        /// <summary>
        /// Основной конструктор
        /// </summary>
        /// <param name="companyId">ID Компании</param>
        /// <param name="whenStarted">Время начала операции</param>
        /// <param name="executionTime">Длительность выполнения</param>
        /// <param name="executionMode">Способ запуска</param>
        /// <param name="executionResult">Результат получения лока</param>
        /// <param name="isActual">Статистик актуальна</param>
        public PeriodicActionsExecutionStatistics(short companyId, DateTime whenStarted, TimeSpan executionTime, PeriodicActionExecutionMode executionMode, PeriodicActionExecutionResult executionResult, bool isActual = true)
        {
            CompanyId = companyId;
            WhenStarted = whenStarted;
            ExecutionMode = executionMode;
            // Rows are bucketed by the hour in which the action started. Merge accepts only rows
            // from the same bucket.
            ExecutionHour = DateTimeHelper.HourBegin(whenStarted);
            // Negative durations are stored as 0, and longer ones are capped at MaxTimeSpan before
            // conversion to int milliseconds.
            ExecutionTime = executionTime < TimeSpan.Zero ? 0 : (int)executionTime.GetNotMoreThen(MaxTimeSpan).TotalMilliseconds;
            ExecutionResult = executionResult;
            IsActual = isActual;
            // The rank uses the unclamped duration. For example, -5 s gives rank 0 and 40 days
            // gives rank 6.
            Rank = GetRankByTime(executionTime);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Id Компании.
        /// </summary>
        public virtual short CompanyId { get; protected set; }

        /// <summary>
        /// Час среза статистики. С точностью до часа.
        /// </summary>
        public virtual DateTime ExecutionHour { get; protected set; }

        /// <summary>
        /// Время начала выполнения.
        /// </summary>
        public virtual DateTime WhenStarted { get; protected set; }

        /// <summary>
        /// Длительность выполнения
        /// </summary>
        public virtual int ExecutionTime { get; protected set; }

        /// <summary>
        /// Рейтинг выполнения.
        /// </summary>
        public virtual int Rank { get; set; }

        /// <summary>
        /// Указывает насколько актуально данное значение.
        /// Иногда возникают ситуация когда лок берется, но этот результат нельзя учитывать.
        /// Например: ожидание окончания выполнения заказа (с учетом таймаутов), или выполнение ребилда.
        /// </summary>
        public virtual bool IsActual { get; set; }

        /// <summary>
        /// Результат выполнения.
        /// </summary>
        public virtual PeriodicActionExecutionResult ExecutionResult { get; set; }

        /// <summary>
        /// Режим запуска.
        /// </summary>
        public virtual PeriodicActionExecutionMode ExecutionMode { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Возвращает ранг по длительности выполнения.
        /// </summary>
        /// <param name="executionTime">Время выполнения.</param>
        /// <returns>Зарегистрированный ранг</returns>
        public static int GetRankByTime(TimeSpan executionTime)
        {
            // Example: 3 minutes exceeds 2 minutes but not 5, so the rank is 2. Exactly 2 minutes
            // is not strictly greater, so the rank is 1.
            foreach (var (timeSpan, rank) in Ranks)
            {
                // Самая длительная операци выполняется
                if (executionTime > timeSpan)
                {
                    return rank;
                }
            }

            // Тут мы вообще не должны оказаться
            return MaxRank;
        }

        /// <summary>
        /// Возвращает ранг по длительности выполнения.
        /// </summary>
        /// <param name="executionTime">Время выполнения (мс).</param>
        /// <returns>Зарегистрированный ранг</returns>
        public static int GetRankByTime(int executionTime)
        {
            return GetRankByTime(TimeSpan.FromMilliseconds(executionTime));
        }

        /// <summary>
        /// Мигрирует статистику в сеть.
        /// </summary>
        /// <param name="network">Сеть организаций.</param>
        public virtual void MigrateToNetwork(Network network)
        {
            // Only the company id changes; the row stays in the same hour bucket.
            CompanyId = network.CompanyId;
        }

        /// <summary>
        /// Мержит статистики (на самом деле просто хитро добавляет времени в статистику).
        /// </summary>
        /// <param name="statistics">Инкриментированная статистика</param>
        public virtual void Merge(PeriodicActionsExecutionStatistics statistics)
        {
            if (ExecutionHour != statistics.ExecutionHour)
            {
                throw new InvalidOperationException($"Can't merge statistics of different hours. Current: '{ExecutionHour:u}', new: '{statistics.ExecutionHour:u}'.");
            }

            if (CompanyId != statistics.CompanyId)
            {
                throw new InvalidOperationException($"Can't merge statistics of different companies. Current: {CompanyId}, new: {statistics.CompanyId}.");
            }

            // Batched mode sticks: once any merged run was batched, the row stays batched.
            if (statistics.ExecutionMode == PeriodicActionExecutionMode.Batched)
            {
                ExecutionMode = PeriodicActionExecutionMode.Batched;
            }

            // The durations add up across runs within the hour. For example, 20 s plus 20 s gives
            // 40 s, which is rank 1 even though each run alone was rank 0. The int sum is not
            // clamped here.
            ExecutionTime += statistics.ExecutionTime;
            var newRank = GetRankByTime(ExecutionTime);
            // The rank only ever goes up. A value set externally through the public setter is kept
            // if it is higher.
            if (newRank > Rank)
            {
                Rank = newRank;
            }

            // A lock timeout never replaces an earlier result; any other result replaces it.
            if (statistics.ExecutionResult != PeriodicActionExecutionResult.GetCompanyLockTimeout)
            {
                ExecutionResult = statistics.ExecutionResult;
            }

            // The latest run decides whether the row counts as actual.
            IsActual = statistics.IsActual;
        }

        /// <summary>
        /// Получить время таймаута согласно полученному рангу.
        /// </summary>
        /// <param name="rank">Текущий ранг.</param>
        /// <returns>Таймаут.</returns>
        public static TimeSpan GetTimeoutByRank(int rank)
        {
            // Valid ranks are 0 to 6, matching the Ranks table.
            if (rank < 0 || rank > MaxRank)
            {
                throw new ArgumentOutOfRangeException(nameof(rank), rank, $"Rank must be between 0 and {MaxRank}.");
            }

            // The timeout is the lower threshold of that rank. For example, rank 3 gives 5
            // minutes, rank 6 gives 31 minutes, and rank 0 gives -1 ms, the infinite-wait value
            // used by many .NET timeouts.
            return Ranks.Single(x => x.Rank == rank).ExecutionTime;
        }
        #endregion
    }
}
