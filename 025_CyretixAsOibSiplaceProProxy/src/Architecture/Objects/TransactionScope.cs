namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    using System;

    using Cyretix.As.Oib.SiplacePro.Proxy;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.Common.Proxy.Logging;

    /// <summary>
    /// TransactionScope represents a bulk transaction, i.e. it allows to send
    /// more than one operation with the <see cref="Commit"/> method.
    /// </summary>
	/// <seealso cref="P:Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionType.TransactionScope"/>
    /// <example>
    /// <code>
    /// void FunctionWithBulkTransaction()
    /// {
    ///   using(TransactionScope scope = new TransactionScope(BulkTransactionType.Simple, false))
    ///   {
    ///     // Place code using bulk transaction here....
    ///     scope.Commit();
    ///   }
    /// }
    /// </code>
    /// The transaction is rolled back, when entering <b>using</b> and not ending with the function <see cref="Commit"/>.
    /// </example>
    /// <example>
    /// <code>
    /// using (TransactionScope scope = new TransactionScope(session))
    /// {
    ///   
    /// }
    /// </code>
    /// </example>
    [Serializable]
    public sealed class TransactionScope : IDisposable
    {
        /// <summary>
        /// Every constructor starts a transaction on this session right away, so creating a scope
        /// always opens one that Commit or Dispose must close.
        /// </summary>
        private readonly Session _session;
        private bool _bCommitted;

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TransactionScope(Session session) if you are connecting to more than one adapter.")]
        public TransactionScope()
        {
            _session = Session.CurrentSession;
            _session.StartTransaction();
        }

        public TransactionScope(Session session)
        {
            _session = session;
            _session.StartTransaction();
        }

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TransactionScope(BulkTransactionType type, bool bKeepObjectsOpen, Session session) if you are connecting to more than one adapter.")]
        public TransactionScope(BulkTransactionType type, bool bKeepObjectsOpen)
        {
            _session = Session.CurrentSession;
            _session.StartBulkTransaction(type, bKeepObjectsOpen);
        }

        public TransactionScope(BulkTransactionType type, bool bKeepObjectsOpen, Session session)
        {
            _session = session;
            _session.StartBulkTransaction(type, bKeepObjectsOpen);
        }

        public void Commit()
        {
            // The flag is set before the server commit, so if Commit throws, Dispose will not roll
            // back afterwards.
            _bCommitted = true;
            _session.Commit();
        }

        void IDisposable.Dispose()
        {
            // Rolls back only when Commit was never called; setting the flag makes a second
            // Dispose do nothing.
            if (_bCommitted == false)
            {
                _session.Rollback();
                _bCommitted = true;
            }
        }
    }
}
