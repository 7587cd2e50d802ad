/*
 * Keeps a rolling record of recent channel operations and writes it to the log on request. Add
 * stamps each entry with the calling thread and the current time, and drops the oldest entry once
 * the queue already held MaxHistoryLength entries. SaveToLog removes up to that many entries and
 * logs them as one message, so the history starts empty afterwards.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using jalneLio.Common.Logging;
using static System.Environment;

namespace RabbitMqClient
{
    class RabbitMqChannelOperationsHistory
    {
        public readonly int MaxHistoryLength = 100;

        readonly ConcurrentQueue<OperationsHistoryItem> operationsHistory = new ConcurrentQueue<OperationsHistoryItem>();
        readonly object syncObject = new object();
        bool isSaving;

        ILog log;

        public void Add(OperationsHistoryItem item)
        {
            var currentCount = operationsHistory.Count;
            item.ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            item.Date = jalneLio.Common.SystemTime.NowOffset;
            operationsHistory.Enqueue(item);

            // The count is taken before enqueueing. With 100 entries held, the 101st entry is
            // added and then the oldest is removed, which leaves 100.
            if (currentCount >= MaxHistoryLength)
            {
                operationsHistory.TryDequeue(out _);
            }
        }

        public void SaveToLog()
        {
            // A call made while another save is running returns without logging.
            if (isSaving)
            {
                return;
            }

            lock (syncObject)
            {
                if (isSaving)
                {
                    return;
                }

                isSaving = true;

                var count = System.Math.Min(operationsHistory.Count, MaxHistoryLength);
                var items = new List<OperationsHistoryItem>(count);
                while (count-- > 0 && operationsHistory.TryDequeue(out var item))
                {
                    items.Add(item);
                }

                if (log == null)
                {
                    log = DaldeZaLogManager.GetLogger(RabbitMqConsts.LoggerName, RabbitMqConsts.LoggerArea);
                }

                log.Info($"Channel operations history:{NewLine}{string.Join(NewLine + "  ", items)}");
                isSaving = false;
            }
        }
    }
}
