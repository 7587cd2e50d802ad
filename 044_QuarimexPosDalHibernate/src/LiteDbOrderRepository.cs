/*
 * Stores point-of-sale orders in seven LiteDB files in one directory. Each order goes to a file
 * chosen from its id, and queries that are not by id fan out over all files and merge the results.
 * An in-memory revision counter is seeded from the stored maximum and stamped on every added or
 * updated order, which lets changed closed orders be paged out by revision. Every repository call
 * runs under a static reader-writer lock shared by all instances. Only the backup path takes the
 * write lock, closing and reopening the files around the copy. Switching encryption rewrites all
 * orders into freshly created files, with a backup directory kept for recovery.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Iesi.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Hibernate.Helpers;
using jalneLio.Common.Logging;
using LiteDB;
using NHibernate;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using Brarovo.Framework.Common;

namespace Quarimex.Pos.Dal.Hibernate
{
    /// <summary>
    /// Order repository backed by LiteDB
    /// </summary>
    public class LiteDbOrderRepository : IOrderRepository
    {
        /// <summary>
        /// Static, so all repository instances share one logger.
        /// </summary>
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(LiteDbOrderRepository));

        /// <summary>
        /// Static, so the lock is shared by every instance, whatever database name each was created
        /// with.
        /// </summary>
        private static readonly ReaderWriterLockSlim LockSlim = new ReaderWriterLockSlim();

        /// <summary>
        /// Number of shard files, named 0.litedb to 6.litedb; GetCollection takes the order id
        /// modulo this value, so changing it strands orders already written under the old mapping.
        /// </summary>
        private const int DatabasesCount = 7;

        /// <summary>
        /// 5 MiB, applied only to unencrypted files by CreateConnectionString.
        /// </summary>
        private const int InitialDbSize = 5 * 1024 * 1024;

        private readonly string CollectionName = nameof(PosOrder);
        
        private const string LiteDbUpgradeDirectory = "LiteDbUpgradeBackup";

        private readonly string dataBaseDir;
        
        private readonly string dataBaseDirBackup;

        /// <summary>
        /// Last revision handed out; -1 means no orders are stored, so the first new order receives
        /// 0.
        /// </summary>
        private long revision = -1;

        /// <summary>
        /// One open LiteDatabase per shard, indexed by the number in its file name.
        /// </summary>
        private LiteDatabase[] databases;

        /// <summary>
        /// Remembered so BackupDatabase can reopen the files with the same password it closed them
        /// with.
        /// </summary>
        private string encryptionPassword;
        
        private readonly string databaseName;

        public LiteDbOrderRepository(string databaseName)
        {
            this.databaseName = databaseName;
            // The backup directory path is used as a prefix; callers append a timestamp or
            // "_for_encryption".
            this.dataBaseDir = LiteDbHelper.GetDatabaseDirectory(databaseName);
            this.dataBaseDirBackup = LiteDbHelper.GetDatabaseBackupDirectory(databaseName);
        }

        /// <summary>
        /// Opens the shard files once; a second call on an instance whose array is still set only
        /// logs and returns. A null password opens the files unencrypted.
        /// </summary>
        public void Initialize(string password)
        {
            if (databases != null)
            {
                Log.Info("Databases already initialized, initialization will be skipped");
                return;
            }

            IntializeDataBase(password);
            Log.Info("Initializing finished successfully");
        }

        /// <summary>
        /// The database must currently be unencrypted; the orders are read without a password and
        /// rewritten with newPassword.
        /// </summary>
        public void EnableEncryption(string newPassword)
        {
            if (newPassword == null) throw new ArgumentNullException(nameof(newPassword));

            EnableOrDisableEncryption(newPassword, true);
        }

        /// <summary>
        /// The database must currently be encrypted with oldPassword; the orders are read with it
        /// and rewritten without a password.
        /// </summary>
        public void DisableEncryption(string oldPassword)
        {
            if (oldPassword == null) throw new ArgumentNullException(nameof(oldPassword));

            EnableOrDisableEncryption(oldPassword, false);
        }

        public void BackupAndDeleteDataBase()
        {
            // The timestamp suffix gives each backup its own directory next to the live one.
            var backupPath = dataBaseDirBackup + "_" + DateTime.Now.ToString(CommonConstants.FileNameDateTimeFormat);
            BackupAndDeleteDataBaseInternal(backupPath);
        }

        /// <summary>
        /// Method copies old LiteDB files to the given directory and deletes the LiteDB database
        /// </summary>
        /// <param name="path">
        /// Directory to copy the files to
        /// </param>
        public void BackupOldDatabaseFiles(string path)
        {
            Log.Warn("Backup old files to " + path);

            var databaseDirectory = LiteDbHelper.GetDatabaseDirectory(this.databaseName);
            
            // Only .litedb files are copied, and File.Copy without overwrite throws if a file of
            // that name already exists in path.
            foreach (string file in Directory.GetFiles(databaseDirectory))
            {
                if (Path.GetExtension(file) == ".litedb")
                {
                    string fileName = Path.GetFileName(file);
                    File.Copy(Path.Combine(databaseDirectory, fileName), Path.Combine(path, fileName));
                }
            }

            LiteDbHelper.DeleteDatabase(this.databaseName);
        }

        /// <summary>
        /// Создание бэкапа файла с возвращением его пути, сразу после создания бэкапа файл базы открывается заново
        /// </summary>
        /// <returns> Путь к бэкапу </returns>
        public string BackupDatabase()
        {
            var backupPath = dataBaseDirBackup + "_" + DateTime.Now.ToString(CommonConstants.FileNameDateTimeFormat);
            // The write lock waits for all in-flight CallSafe readers and blocks new ones while
            // the files are closed.
            LockSlim.EnterWriteLock();
            try
            {
                Dispose();
                Log.Warn("Backuping  data... LiteDB is disposed.");
                LiteDbHelper.BackupDatabase(this.databaseName, backupPath, "");

            }
            catch (Exception fileLock)
            {
                // Copy failures are logged and swallowed, so the returned path may not hold a
                // complete backup.
                Log.ErrorFormat("Error has occured while backuping liteDB: {0}", fileLock.Message);
            }
            finally
            {
                try
                {
                    // Reopening sits in the finally so the files are reopened even after a failed
                    // copy, and the inner finally releases the lock even if reopening throws.
                    IntializeDataBase(encryptionPassword);
                }
                finally
                {
                    LockSlim.ExitWriteLock();
                }
            }
            return backupPath;
        }

        /// <summary>
        /// Closes the files and copies them to path before deleting them. It does nothing further
        /// when the database directory does not exist, and then leaves databases set.
        /// </summary>
        private void BackupAndDeleteDataBaseInternal(string path)
        {
            Dispose();

            if (!Directory.Exists(dataBaseDir))
            {
                return;
            }

            Log.Warn("Backing up and deleting data...");

            LiteDbHelper.BackupDatabase(this.databaseName, path, "");
            LiteDbHelper.DeleteDatabase(this.databaseName);

            // Clearing the array lets a later Initialize call open the files again instead of
            // skipping.
            databases = null;
        }

        /// <summary>
        /// If you use this, pls sure that before using you Dispose databases
        /// </summary>
        /// <param name="backupDirectory"></param>
        private void RestoreDatabaseIfErrorOccur(string backupDirectory)
        {
            // An existing backup directory here means an earlier encryption switch stopped before
            // finishing. Its files then replace the live ones, and the directory is removed so it
            // is not restored again.
            if (!Directory.Exists(backupDirectory))
            {
                return;
            }

            Log.Warn("Backup found, try restore data...");

            if (Directory.Exists(this.dataBaseDir))
            {
                Directory.Delete(this.dataBaseDir, true);
            }

            Directory.CreateDirectory(this.dataBaseDir);
            // Copy only litedb files
            foreach (var file in Directory.GetFiles(backupDirectory))
            {
                if (Path.GetExtension(file) == ".litedb")
                {
                    string name = Path.GetFileName(file);
                    File.Copy(Path.Combine(backupDirectory, name), Path.Combine(this.dataBaseDir, name));
                }
            }
            
            Directory.Delete(backupDirectory, true);
        }

        private void EnableOrDisableEncryption(string password, bool enable)
        {
            // This directory doubles as a recovery marker: it exists only between the backup step
            // and the final delete below.
            var oldDataBaseBackupDir = dataBaseDirBackup + "_for_encryption";

            Log.InfoFormat("{0} encryption for LiteDb...", enable ? "Enabling" : "Disabling");
            Dispose();
            RestoreDatabaseIfErrorOccur(oldDataBaseBackupDir);

            // Opens with the current key: no password when enabling, the given password when
            // disabling.
            IntializeDataBase(enable ? null : password);
            // Saved because IntializeDataBase recomputes revision from the new, empty files, which
            // would yield -1.
            var lastRevision = revision;
            var posOrders = databases
                .SelectMany(db => db.GetCollection<PosOrder>().FindAll())
                .ToList();
            Log.InfoFormat("Found {0} existing orders", posOrders.Count);

            // After this the live files are gone and only the backup directory and the in-memory
            // list hold the orders.
            BackupAndDeleteDataBaseInternal(oldDataBaseBackupDir);

            IntializeDataBase(enable ? password : null);
            // Restoring the old maximum makes the re-added orders get fresh revisions above it:
            // with a last revision of 10 and three orders, they are stamped 11, 12 and 13.
            revision = lastRevision;

            posOrders.ForEach(o => Add(o));

            // Removing the backup only after every order is re-added ensures that a failure above
            // leaves it in place for RestoreDatabaseIfErrorOccur on the next switch.
            Directory.Delete(oldDataBaseBackupDir, true);
            Log.InfoFormat("Encryption {0} successfully", enable ? "enabled" : "disabled");
        }

        private void IntializeDataBase(string password)
        {
            try
            {
                Log.InfoFormat("Start initializing with EncryptionEnabled={0}...", password != null);
                // Stored before opening so it matches the password of the files even if opening
                // fails partway.
                encryptionPassword = password;

                if (!Directory.Exists(dataBaseDir))
                {
                    Directory.CreateDirectory(dataBaseDir);
                }

                databases = Enumerable
                    .Range(0, DatabasesCount)
                    .Select(i =>
                    {
                        // Each shard is opened and given indexes on the fields used by the lookups
                        // and filters below; EnsureIndex on an existing index leaves it as it is.
                        var db = new LiteDatabase(CreateConnectionString(dataBaseDir, i, password));
                        // create indexes
                        db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).EnsureIndex(o => o.Id);
                        db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).EnsureIndex(o => o.Revision);
                        db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).EnsureIndex(o => o.Number);
                        db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).EnsureIndex(o => o.OpenTime);
                        return db;
                    })
                    .ToArray();

                // Scans all shards, so revision reflects what is on disk after every (re)open.
                revision = GetMaxRevision();
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Initializing database has been failed with error: {0}", e.Message);
                throw;
            }
        }

        #region IOrderRepository

        public ICollection<PosOrder> GetExpiredOrders(TimeSpan expirationPeriod) =>
            CallSafe(() =>
            {
                // Cutoff is now minus the period: with a 24-hour period at 10:00, orders opened at
                // or before 10:00 the previous day match.
                var minExpirationDate = SystemTime.NowOffset.Add(-expirationPeriod);

                return databases
                    .SelectMany(db =>
                        db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId)
                            .Find(o => o.OpenTime <= minExpirationDate))
                    .ToList();
            });
        

        public ICollection<PosOrder> GetAll() =>
            CallSafe(() => databases
                .SelectMany(db => db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).FindAll())
                .ToList());


        public PosOrder Add(PosOrder posOrder) =>
            CallSafe(() =>
            {
                // Revision is taken before the insert, so a failed insert still consumes a
                // revision number.
                posOrder.Revision = GetNewRevision();
                GetCollection(posOrder.Id).Insert(posOrder);
                return posOrder;
            });

        /// <summary>
        /// The shard is derived from the id, so the order is deleted only from the file it would
        /// have been added to.
        /// </summary>
        public void Remove(PosOrder posOrder) =>
            RunSafe(() => GetCollection(posOrder.Id).Delete(posOrder.Id));

        public PosOrder Update(PosOrder posOrder) =>
            CallSafe(() =>
            {
                posOrder.Revision = GetNewRevision();
                GetCollection(posOrder.Id).Update(posOrder.Id, posOrder);
                return posOrder;
            });

        public PosOrder GetById(Guid id) =>
            CallSafe(() =>
            {
                // Looks only in the shard the id maps to, matching where Add stored it.
                var order = GetCollection(id).FindById(id);
                if (order == null)
                {
                    // Unlike TryGetById, a missing order is an error here.
                    throw new DataAccessException(Util.GetMessage("Order with id {0} not found", id), 
                        Util.GetMessage("Order with id {0} not found", id));
                }
                return order;
            });

        public PosOrder TryGetById(Guid orderId) =>
            CallSafe(() => GetCollection(orderId).FindById(orderId));

        public IEnumerable<PosOrder> GetByGuestId(Guid guestId) =>
            CallSafe(() => databases
                .SelectMany(db => db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).Find(x => x.GuestId == guestId))
                .OrderByDescending(x => x.Revision)
                .ToList());

        /// <summary>
        /// Order numbers can repeat, so the match with the highest revision across all shards is
        /// taken; null when none match.
        /// </summary>
        public PosOrder TryGetLastByNumber(int orderNumber) => CallSafe(
            () => databases
                .SelectMany(db => db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).Find(x => x.Number == orderNumber))
                .Where(x => x != null)
                .OrderByDescending(x => x.Revision)
                .ToList()
                .FirstOrDefault());


        /// <summary>
        /// FindOne stops at the first match in each shard; true if any shard has an order other
        /// than orderId that lists the coupon.
        /// </summary>
        public bool IsCouponUsedExceptOfSpecificOrder(Guid couponId, Guid orderId) => CallSafe(
            () => databases
                .Select(database => database
                    .GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId)
                    .FindOne(x => x.CouponIds != null && x.CouponIds.Contains(couponId) && x.Id != orderId))
                .Any(foundOrder => foundOrder != null));

        /// <summary>
        /// Returns the in-memory counter without taking the lock or reading the files.
        /// </summary>
        public long GetLastRevision() => revision;

        public int GetCount() => CallSafe(() => databases.Sum(database => database.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).Count()));

        #endregion

        /// <summary>
        /// Only shards that hold orders are asked for their maximum; -1 when every shard is empty.
        /// </summary>
        private long GetMaxRevision()
        {
            var dbsWithData = databases
                .Where(db => db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).Count() > 0)
                .ToList();

            if (dbsWithData.IsNullOrEmpty())
            {
                return -1;
            }

            return dbsWithData.Max(db => db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId).Max(o => o.Revision));
        }

        /// <summary>
        /// Keyset paging over closed orders with a guest or certificate, sorted by revision and
        /// then id. The revision parameter shadows the field. Orders at the given revision are
        /// skipped up to lastKnownId, or skipped entirely when it is null. Example: count 2, rows
        /// (5,A),(5,X),(6,B),(7,C) and lastKnownId X: SkipWhile drops A, Take(3) gives X,B,C, X is
        /// dropped, and B,C is returned.
        /// </summary>
        public IList<PosOrder> GetNotSentToMainEntities(ISession session, long revision, int lastModifiedHash, Guid? lastKnownId, int? count)
        {
            return CallSafe(() =>
            {
                var res = databases
                    .SelectMany(db => db.GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId)
                        .FindAll()
                        .ToList()
                        .Where(o => o.Revision >= revision && (o.GuestId != null || o.CertificateId != null) && o.CloseTime != null))
                    .OrderBy(o => o.Revision)
                    .ThenBy(o => o.Id)
                    .SkipWhile(o => o.Revision == revision && (lastKnownId == null || o.Id != lastKnownId));
                // One extra row is taken because the first row may be lastKnownId itself, which is
                // removed below.
                if (!count.IsNull())
                {
                    res = res.Take(count.Value + 1);
                }

                var top = res.ToList();
                if (top.Any() && top.First().Id == lastKnownId)
                {
                    top = top.Skip(1).ToList();
                }
                else if (!count.IsNull())
                {
                    top = top.Take(count.Value).ToList();
                }
                return top;
            });
        }

        public IQueryOver<PosOrder, PosOrder> CreateQueryOver(ISession session)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Closes every shard but keeps the array, so Initialize will still skip until databases is
        /// cleared.
        /// </summary>
        public void Dispose()
        {
            if (databases == null)
            {
                return;
            }

            foreach (var database in databases)
            {
                database.Dispose();
            }
        }

        public void Clean()
        {
            if (databases == null)
            {
                return;
            }

            foreach (var database in databases)
            {
                if (database.CollectionExists(CollectionName))
                {
                    // Any pending transaction is rolled back before the order collection is
                    // dropped from each shard.
                    database.Rollback();
                    database.DropCollection(CollectionName);
                }
            }
        }

        #region Utility

        private long GetNewRevision()
        {
            Log.Debug(string.Format($"GetNewRevision current: {revision}."));
            // Interlocked is needed because Add and Update run concurrently under the shared read
            // lock.
            return Interlocked.Increment(ref revision);
        }

        private ILiteCollection<PosOrder> GetCollection(Guid orderId)
        {
            // коллекция выбирается по 1-му байту ИД заказа
            var guidBytes = orderId.ToByteArray();
            // First byte of the Guid's byte array modulo 7: a first byte of 200 gives 200 % 7 = 4,
            // so the order lives in 4.litedb.
            var index = guidBytes[0] % DatabasesCount;

            return databases[index].GetCollection<PosOrder>(CollectionName, BsonAutoId.ObjectId);
        }

        private static ConnectionString CreateConnectionString(string databaseDir, int fileNum, string password)
        {
            // Direct connection with a one-minute timeout, and Upgrade lets LiteDB open files
            // written in an older format.
            var connectionString = new ConnectionString(
                $"Filename={Path.Combine(databaseDir, $"{fileNum}.litedb")};Timeout={TimeSpan.FromMinutes(1)};"
            )
            {
                Upgrade = true,
                Connection = ConnectionType.Direct
            };
            
            // Either an initial size or a password is set, never both.
            if (password == null)
            {
                connectionString.InitialSize = InitialDbSize;
            }
            else
            {
                connectionString.Password = password;
            }
            
            return connectionString;
        }

        #endregion Utility

        #region lock

        /// <summary>
        /// Runs func under the shared read lock, so many calls, including Add and Update, proceed
        /// together and only BackupDatabase excludes them.
        /// </summary>
        private TResult CallSafe<TResult>(Func<TResult> func)
        {
            LockSlim.EnterReadLock();
            try
            {
                return func();
            }
            finally
            {
                LockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Wraps the action as a Func returning a discarded 0 so it can reuse CallSafe.
        /// </summary>
        private void RunSafe(Action action) => CallSafe((Func<int>)(() =>
        {
            action();
            return 0;
        }));

        #endregion lock
    }
}
