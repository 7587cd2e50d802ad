using System;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Hibernate.DAL.SchemaUpgrade;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Type;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Upgrades;
using Xunit;

namespace Persistence.Tests.Pos
{
    public sealed class PosDatabaseTests : IDisposable
    {
        private readonly PosDatabase database = new PosDatabase();

        public void Dispose() => database.Dispose();

        private static Wallet AddActiveBonusWallet(ISession session, string programName)
        {
            var program = Repositories.Program.Add(session, new Program
            {
                Name = programName, IsActive = true, ProgramType = ProgramType.Bonus, ServiceFrom = new DateTime(2026, 1, 1),
            });
            return Repositories.Wallet.Add(session, new Wallet { IsActive = true, Program = program });
        }

        [Fact]
        public void NewDatabaseGetsPosSchemaAndScriptsVersion()
        {
            database.Upgrade();

            var executed = database.Db.SessionManager.CallTransacted(session =>
                Repositories.DBVersion.GetAll(session).Single().ExecutedScripts.ToList());
            Assert.Equal(new UpgradesRegistry().UpgradeScripts.Select(s => s.Code).OrderBy(c => c), executed.Select(s => s.Script).OrderBy(c => c));
            Assert.All(executed, script => Assert.Equal(Util.GetVersion(), script.Version));
            var tables = database.Db.Factory.GetMetaTablesHelper();
            database.Db.SessionManager.RunTransacted(session => Assert.All(
                new[] { "PosSettings", "Guest", "MagnetCard", "UserWallet", "Transaction", "TransactionExchangeState", "ExchangeState" },
                table => Assert.True(tables.TableExists(session, table), table)));
        }

        [Fact]
        public void SecondRunFindsDatabaseCurrent()
        {
            database.Upgrade();
            var scriptsCount = database.Db.SessionManager.CallTransacted(session => session.Query<ExecutedScript>().Count());

            database.Upgrade();

            var upgrades = new HibernateUpgradesManager(database.Db.Configuration, database.Db.Factory, database.Db.SessionManager);
            Assert.False(upgrades.IsFreshDb);
            using (var connection = upgrades.GetConnection())
            {
                Assert.Empty(upgrades.GenerateSchemaUpgradeScripts(connection));
            }
            Assert.Equal(scriptsCount, database.Db.SessionManager.CallTransacted(session => session.Query<ExecutedScript>().Count()));
        }

        [Fact]
        public void GuestWithCardAndWalletReadsBack()
        {
            database.Upgrade();
            var guestId = database.Db.SessionManager.CallTransacted(session =>
            {
                var wallet = AddActiveBonusWallet(session, "Bonuses");
                var guest = Repositories.Guest.Add(session, new Guest { Name = "Anna", Phone = "+70000000001" });
                Repositories.MagnetCard.Add(session, new MagnetCard("track-1001", "1001", guest));
                Repositories.UserWallet.GetOrCreateOrRestore(session, guest, wallet);
                return guest.Id;
            });

            database.Db.SessionManager.RunTransacted(session =>
            {
                var card = Repositories.MagnetCard.TryGetGuestIdByTrack(session, "track-1001");
                Assert.Equal(guestId, card.GuestId);
                Assert.Equal("1001", card.Number);
                var guest = Repositories.Guest.GetById(session, guestId);
                Assert.Equal("Anna", guest.Name);
                Assert.Equal("+70000000001", guest.Phone);
                var wallet = Repositories.UserWallet.GetGuestWalletsBalance(session, guest).Single();
                Assert.Equal("Bonuses", wallet.Wallet.Program.Name);
                Assert.Equal(0m, wallet.Balance);
            });
        }

        [Fact]
        public void OuterCommitAfterCaughtNestedFailureThrowsInsteadOfReportingSuccess()
        {
            database.Upgrade();
            var sessionManager = database.Db.SessionManager;

            Assert.Throws<InvalidOperationException>(() => sessionManager.RunTransacted(session =>
            {
                try
                {
                    sessionManager.RunTransacted(inner => throw new TimeoutException());
                }
                catch (TimeoutException)
                {
                }
                Repositories.Guest.Add(session, new Guest { Name = "Irina" }).Phone = "+70000000002";
            }));
        }

        private sealed class SessionRecordingListener : EmptySessionNotificationListener
        {
            public ISession Session;

            public override void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
                => Session = session;
        }

        [Fact]
        public void FlushInNewTransactionTellsListenersItsOwnSession()
        {
            database.Upgrade();
            var sessionManager = database.Db.SessionManager;
            var listener = new SessionRecordingListener();
            sessionManager.EntitiesInterceptor = new ReadWriteEntitiesInterceptor(new[] { listener }, null, sessionManager);

            var flushed = sessionManager.CallInNewTransaction(session =>
            {
                Repositories.Guest.Add(session, new Guest { Name = "Nina" });
                session.Flush();
                return session;
            });

            Assert.Same(flushed, listener.Session);
            Assert.False(sessionManager.TryGetCurrentSession(out _));
        }

        [Fact]
        public void ClosedOrderTransactionIsFoundForExport()
        {
            database.Upgrade();
            var order = new PosOrder { Id = Guid.NewGuid(), SumAfterAllDiscounts = 250m };
            database.Db.SessionManager.RunTransacted(session =>
            {
                var guest = Repositories.Guest.Add(session, new Guest { Name = "Oleg" });
                Repositories.Transaction.Add(session, new CloseOrderTransaction(order, guest, SystemTime.NowOffset, false));
            });

            var notExported = database.Db.SessionManager.CallTransacted(session => Repositories.Transaction.GetNotExported(session, 10));

            var closed = Assert.IsType<CloseOrderTransaction>(Assert.Single(notExported));
            Assert.Equal(order.Id, closed.OrderId);
            Assert.Equal(250m, closed.Sum);
            Assert.Equal("Oleg", closed.Guest.Name);
        }

        [Fact]
        public void DuplicateCategoryUpgradeKeepsSameCategoryOfTwoGuestsUnexported()
        {
            database.Upgrade();
            var categoryId = Guid.NewGuid();
            database.Db.SessionManager.RunTransacted(session =>
            {
                foreach (var name in new[] { "Nina", "Pavel" })
                {
                    var guest = Repositories.Guest.Add(session, new Guest { Name = name });
                    Repositories.Transaction.Add(session, new SetGuestCategoryTransaction(guest, categoryId, null, SystemTime.NowOffset, null, null, null, null));
                }
            });
            var code = new UpgradesRegistry().UpgradeScripts.Single(s => s.GetType().Name == "RemoveDuplicateChangeCategoryTransactionsUpgrade").Code;
            database.Db.SessionManager.RunTransacted(session =>
                session.CreateSQLQuery("delete from ExecutedScripts where Script = :code").SetString("code", code).ExecuteUpdate());

            database.Upgrade();

            Assert.Equal(2, database.Db.SessionManager.CallTransacted(session => Repositories.Transaction.GetNotExported(session, 10)).Count);
        }

        [Fact]
        public void CancelledPayAndHoldAreNotPendingWalletPayments()
        {
            database.Upgrade();
            var ids = database.Db.SessionManager.CallTransacted(session =>
            {
                var wallet = AddActiveBonusWallet(session, "Deposit");
                var guest = Repositories.Guest.Add(session, new Guest { Name = "Vera", Phone = "+70000000002" });
                var hold = new HoldMoneyTransaction(guest, Guid.NewGuid(), SystemTime.NowOffset, -100m, wallet, null, 300m);
                Repositories.Transaction.Add(session, hold);
                Repositories.Transaction.Add(session, new CancelHoldMoneyTransaction(hold, 200m, SystemTime.NowOffset, Guid.NewGuid()));
                var pay = new PayFromBalanceTransaction(guest, Guid.NewGuid(), SystemTime.NowOffset, wallet, -50m, 300m, null);
                Repositories.Transaction.Add(session, pay);
                Repositories.Transaction.Add(session, new CancelPayFromBalanceTransaction(pay, 250m, SystemTime.NowOffset, Guid.NewGuid()));
                return Tuple.Create(guest.Id, wallet.Id);
            });

            var pending = database.Db.SessionManager.CallTransacted(session => Repositories.Transaction
                .GetNotResetNotSentPayFromWalletTransactions(session, Repositories.Guest.GetById(session, ids.Item1), ids.Item2));

            Assert.Empty(pending);
        }

        [Fact]
        public void DiscountTransactionKeepsItsActionId()
        {
            database.Upgrade();
            var actionId = Guid.NewGuid();
            var id = database.Db.SessionManager.CallTransacted(session =>
            {
                var guest = Repositories.Guest.Add(session, new Guest { Name = "Ilya" });
                return Repositories.Transaction.Add(session,
                    new DiscountSumTransaction(SystemTime.NowOffset, guest, Guid.NewGuid(), 15m, Guid.NewGuid(), actionId, null)).Id;
            });

            var stored = database.Db.SessionManager.CallTransacted(session => Repositories.Transaction.GetById(session, id));

            Assert.Equal(actionId, stored.ActionId);
            Assert.Equal(actionId, Assert.IsType<DiscountSumTransaction>(stored).ActionId);
        }

        [Fact]
        public void OrderResetKeepsItsCertificate()
        {
            database.Upgrade();
            var certificateId = Guid.NewGuid();
            var id = database.Db.SessionManager.CallTransacted(session =>
            {
                Transaction reset = new ResetOrderTransaction(new PosOrder { Id = Guid.NewGuid() }, SystemTime.NowOffset, null);
                reset.CertificateId = certificateId;
                return Repositories.Transaction.Add(session, reset).Id;
            });

            var stored = database.Db.SessionManager.CallTransacted(session => Repositories.Transaction.GetById(session, id));

            Assert.Equal(certificateId, stored.CertificateId);
        }

        [Fact]
        public void ZeroBatchSizeLeavesQueryWithoutLimit()
        {
            database.Upgrade();
            database.Db.SessionManager.RunTransacted(session => Repositories.Guest.Add(session, new Guest { Name = "Lev" }));

            var guests = database.Db.SessionManager.CallTransacted(session => session.QueryOver<Guest>().TakeOptional(0).List());

            Assert.Equal("Lev", Assert.Single(guests).Name);
        }

        [Fact]
        public void OrderRevisionsKeepRisingWhenEncryptionIsEnabled()
        {
            database.Orders.Initialize(null);
            var order = database.Orders.Add(new PosOrder { Id = Guid.NewGuid(), Number = 7, SumAfterAllDiscounts = 90m });
            database.Orders.Update(order);
            database.Orders.Update(order);
            var revisionBefore = database.Orders.GetLastRevision();

            database.Orders.EnableEncryption("orders-key");

            Assert.True(database.Orders.GetById(order.Id).Revision > revisionBefore);
            Assert.Equal(90m, database.Orders.GetById(order.Id).SumAfterAllDiscounts);
        }
    }
}
