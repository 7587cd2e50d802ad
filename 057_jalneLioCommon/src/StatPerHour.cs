using System;
using System.Threading;

namespace jalneLio.Common {
    /// <summary> Статистика по количеству вызовов за час </summary>
    /// <remarks> Класс предназначен для того, чтобы в реальном времени иметь возможность быстро
    /// собрать информацию о не давно сделанных вызовах, а также уметь удалять совсем старые. </remarks>
    public class StatPerHour {
        /// <summary> Количество ticks в одном слоте </summary>
        /// <remarks> 6 * 10^9 ~ 10 минут </remarks>
        const long TimeSlotSizeTicks = 6L * 1000 * 1000 * 1000;

        /// <summary> Количество слотов </summary>
        /// <remarks> В расчетах фигурирует число 6, это и есть количество слотов. Также учитывается длина одного слота, она = 10 минут,
        /// поэтому сумма времени всех слотов равна 1 часу. </remarks>
        const int TimeSlotsCount = 6;

        /// <summary>
        /// Grand totals, updated without a lock and replaced with the last hour's sums at each
        /// CountFailurePercent, so they may be briefly off.
        /// </summary>
        int dirtyTotalFails;
        int dirtyTotal;

        public int DirtyTotalFails => dirtyTotalFails;

        public int DirtyTotal => dirtyTotal;

        /// <summary> "Грязное" время последней ошибки. </summary>
        /// <remarks> Всё дело в том, что мы не хотим тратиться на синхронизацию в методе реагирования на ошибку, поэтому консумер
        /// этого значения должен быть готов к тому, что возможно ошибка была более новая. В любом случае это поле служит для
        /// определения простоя системы и только. </remarks>
        public DateTime? LastErrorReported { get; set; }

        public void AddSuccessfulCalls(int requests) {
            GetOrAddCurrentTimeSlot().AddSuccessfulCalls(requests);
            Interlocked.Add(ref dirtyTotal, requests);
        }

        public void AddFailedCalls(int requests) {
            GetOrAddCurrentTimeSlot().AddFailedCalls(requests);
            Interlocked.Add(ref dirtyTotal, requests);
            Interlocked.Add(ref dirtyTotalFails, requests);
        }

        /// <summary>
        /// Counts slots numbered from current minus 5 through current, so the window is 50 to 60
        /// minutes, not an exact hour.
        /// </summary>
        public int CountFailurePercent() {
            long currentTimeSlotNum = CountCurrentTimeSlotNum();
            int wholeTotal = 0;
            int wholeFailed = 0;
            lock (timeSlotsLock) {
                long leftTimeSlotNum = currentTimeSlotNum - TimeSlotsCount + 1;
                for (int i = 0; i < TimeSlotsCount; i++) {
                    StatPerTimeSlot slot = timeSlots[i];
                    if (slot != null) {
                        // Stale slots are dropped here while the lock is held, so the array only
                        // shrinks on this call or on a new write to that index.
                        if (slot.SlotNumber < leftTimeSlotNum) {
                            timeSlots[i] = null;
                            continue;
                        }

                        wholeTotal += slot.Total;
                        wholeFailed += slot.Fails;
                    }
                }
                // обновляем общее количество запросов за час, прямо внутри лока, чтобы не было конфликтов
                // (однако ошибки при конфликтах не критичны, т.к. это данные грязные)
                Interlocked.Exchange(ref dirtyTotalFails, wholeFailed);
                Interlocked.Exchange(ref dirtyTotal, wholeTotal);
            }

            if (wholeTotal == 0) {
                return 0;
            }

            // Truncated toward zero; for example, 3 fails out of 7 gives 42.85, returned as 42.
            double percentFails = wholeFailed / (wholeTotal / 100.0);
            return (int)percentFails;
        }

        /// <summary>
        /// Maps the absolute slot number to a ring index; slot N always uses index N mod 6.
        /// </summary>
        private int CountTimeSlotIndex(long startIndex, int timeSlotIndex) {
            return (int)((startIndex + timeSlotIndex) % TimeSlotsCount);
        }

        private readonly object timeSlotsLock = new object();
        /// <summary> Статистика за час, разбитая на 6 слотов по 10 минут </summary>
        /// <remarks> Если в слоте стоит null, значит данный слот ни разу не обновлялся.
        /// Если число в слоте меньше первичного, т.е. лежащего сразу за слотом текущего времени,
        /// значит данный слот устарел и требует обновления. </remarks>
        private readonly StatPerTimeSlot[] timeSlots = new StatPerTimeSlot[TimeSlotsCount];

        /// <summary>
        /// The unlocked read lets writes in the current slot skip the lock; a slot is only replaced
        /// under the lock.
        /// </summary>
        private StatPerTimeSlot GetOrAddCurrentTimeSlot() {
            long currentTimeSlotNum = CountCurrentTimeSlotNum();
            int slotIndex = CountTimeSlotIndex(currentTimeSlotNum, 0);

            if (timeSlots[slotIndex]?.SlotNumber == currentTimeSlotNum) {
                return timeSlots[slotIndex];
            }

            lock (timeSlotsLock) {
                // Checked again under the lock so two threads starting a new slot together do not
                // drop each other's counts.
                if (timeSlots[slotIndex] == null || timeSlots[slotIndex].SlotNumber != currentTimeSlotNum) {
                    timeSlots[slotIndex] = new StatPerTimeSlot(currentTimeSlotNum);
                }

                return timeSlots[slotIndex];
            }
        }

        private static long CountCurrentTimeSlotNum() {
            // Slot numbers are absolute ten-minute periods since DateTime.MinValue, taken from
            // SystemTime.Now.
            long currentTimeSlotNum = SystemTime.Now.Ticks / TimeSlotSizeTicks;
            return currentTimeSlotNum;
        }

        /// <summary>
        /// Counts for one ten-minute slot; counters only rise through Interlocked adds and are read
        /// without a lock.
        /// </summary>
        private class StatPerTimeSlot {
            public StatPerTimeSlot(long slotNumber) {
                SlotNumber = slotNumber;
            }

            public int Total => total;
            int total;
            public int  Fails => fails;
            int fails;
            public long SlotNumber { get; }

            public void AddSuccessfulCalls(int requests) {
                Interlocked.Add(ref total, requests);
            }

            public void AddFailedCalls(int requests) {
                Interlocked.Add(ref total, requests);
                Interlocked.Add(ref fails, requests);
            }
        }
    }
}
