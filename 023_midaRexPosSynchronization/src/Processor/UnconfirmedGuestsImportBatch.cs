// Pure helpers for the unconfirmed-guest import: regrouping the server's per-guest
// bundles into larger import batches and rebuilding one merged bundle.
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Server.Contracts.Data.Synchronize.Certificates;
using Quarimex.Server.Contracts.Data.Synchronize.Coupons;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;
using Quarimex.Server.Contracts.Data.Synchronize.CountersV2;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;

namespace midaRex.Pos.Synchronization.Processor
{
    internal static class UnconfirmedGuestsImportBatch
    {
        // Guests per import batch.
        internal const int MaxBatchSize = 50;

        /// <summary>
        /// Lazily walks the bundles in order and yields batches. Each unmergeable bundle comes out
        /// alone, and runs of mergeable bundles that share no referenced id or phone are grouped,
        /// at most MaxBatchSize bundles each. Example: A and B disjoint, C sharing a phone with A,
        /// D unmergeable and E mergeable give [A,B], [C], [D], [E].
        /// </summary>
        internal static IEnumerable<BatchedSynchronizeResponse[]> Group(BatchedSynchronizeResponse[] bundles)
        {
            var pending = new List<BatchedSynchronizeResponse>(MaxBatchSize);
            // ids and phones mirror everything the bundles in pending refer to, and are cleared
            // together with it.
            var ids = new HashSet<Guid>();
            // Phones are compared ignoring case, and null or empty phones are never collected, so
            // they never force a flush.
            var phones = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var bundle in bundles)
            {
                var canMerge = CanMerge(bundle);
                // ReferencedIds reads MainServerId.Value without a check, so it is only called
                // once CanMerge has confirmed that every guest has one.
                var bundleIds = canMerge ? ReferencedIds(bundle).ToArray() : Array.Empty<Guid>();
                var bundlePhones = canMerge
                    ? bundle.Guest.Select(g => g.Phone).Where(p => !string.IsNullOrEmpty(p)).ToArray()
                    : Array.Empty<string>();

                // Flush rather than merge when the bundle cannot be merged (keeping the server's order),
                // when the batch is full, or when the bundle would reference an id or a phone already
                // collected in the batch.
                if (pending.Count > 0
                    && (!canMerge
                        || pending.Count == MaxBatchSize
                        || bundleIds.Any(ids.Contains)
                        || bundlePhones.Any(phones.Contains)))
                {
                    // ToArray copies the batch before pending is cleared and reused, so an array
                    // that was already yielded stays unchanged.
                    yield return pending.ToArray();
                    pending.Clear();
                    ids.Clear();
                    phones.Clear();
                }

                if (!canMerge)
                {
                    // The unmergeable bundle is yielded alone and adds nothing to the collected
                    // state, so the next bundle starts a fresh batch.
                    yield return new[] { bundle };
                    continue;
                }

                // Only mergeable bundles reach here, and only after any conflicting batch has been
                // flushed.
                pending.Add(bundle);
                ids.UnionWith(bundleIds);
                phones.UnionWith(bundlePhones);
            }

            // Yields the last partial batch, and an empty input yields nothing.
            if (pending.Count > 0)
                yield return pending.ToArray();
        }

        /// <summary>
        /// Turns a batch from Group into one bundle by joining the mergeable sections in bundle
        /// order and leaving the other sections null. CanMerge requires those other sections to be
        /// empty in any bundle that Group batches with others.
        /// </summary>
        internal static BatchedSynchronizeResponse Merge(BatchedSynchronizeResponse[] bundles)
        {
            // A single bundle is returned as it is, so an unmergeable bundle keeps all its
            // sections.
            if (bundles.Length == 1)
                return bundles[0];

            return new BatchedSynchronizeResponse(
                bundles.SelectMany(b => b.Guest).ToArray(),
                bundles.SelectMany(b => b.GuestStatistics).ToArray(),
                null,
                bundles.SelectMany(b => b.CategoryBinding).ToArray(),
                null, // MagnetCard
                null, // GuestCounter
                null, // UserWalletCounter
                bundles.SelectMany(b => b.GuestCounterV2).ToArray(),
                bundles.SelectMany(b => b.UserWalletCounterV2).ToArray(),
                null, // CertificateSeries
                null, // Certificates
                bundles.SelectMany(b => b.GuestLoyaltyCounter).ToArray(),
                null,
                null,
                null, // Coupons
                bundles.SelectMany(b => b.WalletBalance).ToArray(),
                null, // CardMask
                null, // GuestReferrers
                bundles.SelectMany(b => b.GuestReferrersV2).ToArray(),
                null, // Bindings
                null, // EntitiesInfo
                null); // UnconfirmedGuests
        }

        // A bundle is only merged when every guest has a distinct main server id and the bundle carries
        // nothing else the client would have to apply alongside it.
        private static bool CanMerge(BatchedSynchronizeResponse bundle)
        {
            // A bundle with no guests, or with any guest lacking a main server id, stays on its
            // own.
            if (bundle.Guest.Length == 0 || !bundle.Guest.All(g => g.MainServerId.HasValue))
                return false;

            // Duplicate ids within one bundle also block merging: guests with ids X, X, Y give 2
            // distinct ids against a length of 3.
            var guestsCount = bundle.Guest.Select(g => g.MainServerId).Distinct().Count();
            if (guestsCount != bundle.Guest.Length)
                return false;

            return IsEmpty(bundle.Bindings)
                && IsEmpty(bundle.EntitiesInfo)
                && IsEmpty(bundle.UnconfirmedGuests)
                && IsEmpty(bundle.MagnetCard)
                && IsEmpty(bundle.Certificates)
                && IsEmpty(bundle.CertificateSeries)
                && IsEmpty(bundle.Coupons)
                && IsEmpty(bundle.CouponSeries)
                && IsEmpty(bundle.CardMask)
                && IsEmpty(bundle.CategoryBindingOld)
                && IsEmpty(bundle.GuestCounter)
                && IsEmpty(bundle.UserWalletCounter)
                && IsEmpty(bundle.SeriesWithCoupons)
                && IsEmpty(bundle.GuestReferrers);
        }

        /// <summary>
        /// A null section counts as empty.
        /// </summary>
        private static bool IsEmpty<T>(T[] values)
        {
            return values == null || values.Length == 0;
        }

        /// <summary>
        /// Collects every id the bundle refers to: main server, POS and referrer ids, wallet ids
        /// and owners, counter parents and referrer links. Group uses them to keep two bundles that
        /// touch the same id out of one batch. Ids may repeat, since the caller only tests
        /// membership.
        /// </summary>
        private static IEnumerable<Guid> ReferencedIds(BatchedSynchronizeResponse bundle)
        {
            foreach (var guest in bundle.Guest)
            {
                yield return guest.MainServerId.Value;
                if (guest.PosId.HasValue)
                    yield return guest.PosId.Value;
                if (guest.ReferrerId.HasValue)
                    yield return guest.ReferrerId.Value;
            }
            foreach (var statistics in bundle.GuestStatistics)
                yield return statistics.MainServerId;
            foreach (var binding in bundle.CategoryBinding)
                yield return binding.GuestId;
            foreach (var wallet in bundle.WalletBalance)
            {
                yield return wallet.Id;
                if (wallet.MainServerGuestId.HasValue)
                    yield return wallet.MainServerGuestId.Value;
                if (wallet.PosGuestId.HasValue)
                    yield return wallet.PosGuestId.Value;
            }
            foreach (var counter in bundle.GuestCounterV2)
                yield return counter.ParentEntityId;
            foreach (var counter in bundle.UserWalletCounterV2)
                yield return counter.ParentEntityId;
            foreach (var counter in bundle.GuestLoyaltyCounter)
                yield return counter.MainServerGuestId;
            foreach (var referrer in bundle.GuestReferrersV2)
            {
                yield return referrer.GuestId;
                if (referrer.ReferrerId.HasValue)
                    yield return referrer.ReferrerId.Value;
            }
        }
    }
}
