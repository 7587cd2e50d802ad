/*
 * Before the schema update, this script brings the sensitive columns into line with the
 * OrganizationSettings flags and sets up the Order repository. It reads EncryptionEnabled and
 * LocalDataEncrypted. When they differ, it builds an AES encryptor from key material read through
 * SQL and rewrites every column listed by EncryptionUpgradeScriptHelper in one direction. It then
 * switches the Order repository's encryption and records the new LocalDataEncrypted value. When
 * both flags are true, it only installs the encryptor and initializes Order with an encrypted key;
 * in the remaining cases Order is initialized without a key. All SQL work shares one session and
 * transaction.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Linq;
using Quarimex.Pos.Domain.BO;
using static Quarimex.Pos.Domain.Repositories;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Hibernate.DAL.UserTypes;
using NHibernate;
using NHibernate.Dialect;
using ColumnInfo = Quarimex.Pos.Upgrades.EncryptionUpgradeScriptHelper.EncryptedColumnInfo;
using Properties = Quarimex.Pos.Upgrades.Properties;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class EncryptSensitiveDataIfNeededUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        private const string PublicKeyForLiteDb = "<LITEDB_PUBLIC_KEY>";

        protected override void UpgradeBeforeSchemaUpdated()
        {
            // On a fresh database, when either flag column is missing, or on SQLite, there is
            // nothing to convert, so Order is initialized without a key.
            if (IsRunningOnFreshDb ||
                !ColumnsExistAll("OrganizationSettings", new[] { "EncryptionEnabled", "LocalDataEncrypted" }) ||
                CurrentSessionManager.Dialect is SQLiteDialect)
            {
                Order.Initialize();
                return;
            }

            CurrentSessionManager.RunTransacted(
                session =>
                {
                    // A new Guid is formatted into CreateEncryptionKeysIfNeededQuery on each run.
                    // The query text lives in the Properties.SQL resources.
                    var encryptionInformationEnvelopeOpenerGuid = Guid.NewGuid();

                    session.CreateSQLQuery(string.Format(Properties.SQL.CreateEncryptionKeysIfNeededQuery, encryptionInformationEnvelopeOpenerGuid)).ExecuteUpdate();

                    // AliasToBean maps the two selected columns onto DatabaseEncryptionInfo by
                    // name. UniqueResult gives null when OrganizationSettings is empty and throws
                    // if it holds more than one row.
                    var databaseEncryptionInfo = session.CreateSQLQuery("SELECT EncryptionEnabled, LocalDataEncrypted FROM OrganizationSettings")
                             .SetResultTransformer(NHibernate.Transform.Transformers.AliasToBean<DatabaseEncryptionInfo>())
                             .UniqueResult<DatabaseEncryptionInfo>();

                    // With no settings row, neither flag is known, so no data is touched.
                    if (databaseEncryptionInfo == null)
                    {
                        Order.Initialize();
                        return;
                    }

                    // Differing flags mean the stored data is in the opposite state from the
                    // setting. Example: EncryptionEnabled = true and LocalDataEncrypted = false
                    // makes every listed column encrypted and sets LocalDataEncrypted to true. The
                    // reverse pair decrypts instead.
                    if (databaseEncryptionInfo.EncryptionEnabled != databaseEncryptionInfo.LocalDataEncrypted)
                    {
                        var aesEncryptor = GenerateAesEncryptor(session);
                        EncryptOrDecryptData(session, aesEncryptor, databaseEncryptionInfo.EncryptionEnabled);

                        // The static Encryptor of EncryptedString and EncryptedDateTime is set
                        // only after encrypting; after decrypting it is left as it was.
                        if (databaseEncryptionInfo.EncryptionEnabled)
                        {
                            EncryptedString.Encryptor = aesEncryptor;
                            EncryptedDateTime.Encryptor = aesEncryptor;
                        }
                    }
                    else if (databaseEncryptionInfo.EncryptionEnabled)
                    {
                        var aesEncryptor = GenerateAesEncryptor(session);
                        EncryptedString.Encryptor = aesEncryptor;
                        EncryptedDateTime.Encryptor = aesEncryptor;
                        var encryptedEncryptionKeyForLiteDb = aesEncryptor.Encrypt(PublicKeyForLiteDb);
                        Order.Initialize(encryptedEncryptionKeyForLiteDb);
                    }
                    else
                    {
                        Order.Initialize();
                    }
                });
        }

        /// <summary>
        /// Важно! Ключ не очищаем.
        /// </summary>
        private static AESEncryptor GenerateAesEncryptor(ISession session)
        {
            // The symmetric key is opened in this session before the two EncryptStringQuery reads.
            // Those reads return the key and IV strings that AESEncryptor.Create receives.
            session.CreateSQLQuery(Properties.SQL.OpenSymmetricKeyQuery).ExecuteUpdate();

            const string expressionWithKeyCalled = "<AES_KEY_EXPRESSION>";
            var aesKeyString = session.CreateSQLQuery(string.Format(Properties.SQL.EncryptStringQuery, expressionWithKeyCalled)).UniqueResult<string>();

            const string expressionWithIvCalled = "<AES_IV_EXPRESSION>";
            var aesIvString = session.CreateSQLQuery(string.Format(Properties.SQL.EncryptStringQuery, expressionWithIvCalled)).UniqueResult<string>();

            return AESEncryptor.Create(aesKeyString, aesIvString);
        }

        /// <summary>
        /// Works inside the caller's transaction. It rewrites every listed column table by table
        /// and row by row, then switches Order encryption, then stores the new LocalDataEncrypted
        /// value.
        /// </summary>
        private void EncryptOrDecryptData(ISession session, IEncryptor encryptor, bool encrypt)
        {
            // The method group picks Encrypt or Decrypt once, so the loop below applies a single
            // direction to every value.
            var func = encrypt ? 
                new Func<string, string>(encryptor.Encrypt) : 
                encryptor.Decrypt;

            var allInfo = EncryptionUpgradeScriptHelper.GetEncryptedColumnsInfo();
            var groupedByTableInfo = allInfo.GroupBy(t => t.TableName);
            foreach (var tableInfo in groupedByTableInfo)
            {
                // Id comes first, so row[0] is the key and row[i] holds column i of the group.
                // Example: columns A and B give "SELECT Id, A, B", row [Id, a, b], and "A=:p_1,
                // B=:p_2", so p_1 receives the converted a.
                var columnsToSelect = "Id, " +
                    string.Join(", ", tableInfo.Select(c => c.ColumnName));
                // List() is untyped; OfType<object[]> keeps the multi-column rows that Id plus at
                // least one column produce.
                var rows = ((IEnumerable)session.CreateSQLQuery($"SELECT {columnsToSelect} FROM {tableInfo.Key}").List()).OfType<object[]>();
                foreach (var row in rows)
                {
                    var setClause =
                        string.Join(", ", tableInfo.Select((c, i) => $"{c.ColumnName}=:p_{i + 1}"));
                    var q = session.CreateSQLQuery($"UPDATE {tableInfo.Key} SET {setClause} WHERE Id = :id");
                    q.SetParameter("id", row[0]);

                    for (var i = 1; i < row.Length; i++)
                    {
                        // Parameter numbering from 1 matches the row indices, so column i gets the
                        // converted value of row[i].
                        q.SetString($"p_{i}", func(row[i] as string));
                    }

                    q.ExecuteUpdate();
                }
            }

            // The same encryptor encrypts the LiteDB key constant in both directions; only the
            // Order call that receives it differs.
            var encryptedEncryptionKeyForLiteDb = encryptor.Encrypt(PublicKeyForLiteDb);
            if (encrypt)
            {
                Order.EnableEncryption(encryptedEncryptionKeyForLiteDb);
            }
            else
            {
                Order.DisableEncryption(encryptedEncryptionKeyForLiteDb);
            }

            // With no WHERE clause, every OrganizationSettings row is marked as now matching the
            // direction just applied.
            session.CreateSQLQuery($"UPDATE OrganizationSettings SET LocalDataEncrypted=:localDataEncrypted")
                .SetBoolean("localDataEncrypted", encrypt)
                .ExecuteUpdate();
        }

        /// <summary>
        /// The property names must match the selected column names for AliasToBean to fill them.
        /// </summary>
        private class DatabaseEncryptionInfo
        {
            public bool EncryptionEnabled { get; set; }
            public bool LocalDataEncrypted { get; set; }
        }
    }
}
