namespace midaRex.Pos.Synchronization.Jobs
{
    public interface ISlimJobExecutionContext
    {
        /// <summary>
        /// Количество ретраев
        /// </summary>
        int RefireCount { get; }

        /// <summary>
        /// Название джобы
        /// </summary>
        string JobName { get; }

        /// <summary>
        /// Токен для жёсткой остановки джобы
        /// </summary>
        System.Threading.CancellationToken CancellationToken { get; }
    }

    public enum JobLoggedParams
    {
        Attempt = 1
    }

    /// <summary>
    /// The retry count and the hard-stop token reach Execute only through the context.
    /// </summary>
    public interface ISlimJob
    {
        void Execute(ISlimJobExecutionContext context);
    }
}
