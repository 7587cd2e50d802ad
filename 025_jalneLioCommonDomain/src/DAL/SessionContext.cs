/*
 * Wraps an NHibernate session with a random id, the id of the creating thread, async and read-only
 * flags, and a transaction counter that callers adjust. Disposing the context disposes the wrapped
 * session.
 */
using System;
using System.Threading;
using NHibernate;

namespace jalneLio.Common.Domain.DAL
{
    public class SessionContext : IDisposable
    {
        public SessionContext(ISession session, bool isAsync, bool isReadOnly)
        {
            Session = session;
            IsAsync = isAsync;
            IsReadOnly = isReadOnly;
            Id = Guid.NewGuid();
            // Records the thread that created the context, as shown in ToString.
            SourceThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public Guid Id { get; protected set; }
        private string idAsString;
        public string IdAsString
        {
            // Formats Id on the first read and returns the cached string afterwards.
            get => idAsString ?? (idAsString = Id.ToString());
        }
        public ISession Session { get; }

        public bool IsAsync { get; }
        public bool IsReadOnly { get; }

        /// <summary>
        /// Not managed by this class. Callers raise and lower it around their transactions.
        /// </summary>
        public int TransactionsCount { get; set; }

        /// <summary>
        /// A count of 1 gives true, while 0 or 2 both give false.
        /// </summary>
        public bool IsMainTransaction => TransactionsCount == 1;

        public int SourceThreadId { get; }

        public override string ToString()
        {
            return $"Id: {IdAsString}, TranCount: {TransactionsCount}, Thread: {SourceThreadId}, {(IsAsync ? "A" : "S")}+{(IsReadOnly ? "R" : "W")}.";
        }

        /// <summary>
        /// Disposes the session the context holds, so the session must not be used after this call.
        /// </summary>
        public void Dispose()
        {
            Session.Dispose();
        }
    }
}
