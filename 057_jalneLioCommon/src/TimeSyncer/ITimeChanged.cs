namespace jalneLio.Common.TimeSyncer
{
    /// <summary>
    /// Слушатель, которого <see cref="TimeChangesWatcher"/> оповещает об изменении системного времени.
    /// </summary>
    public interface ITimeChanged
    {
        void OnTimeChanged();
    }
}
