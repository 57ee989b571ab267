using System;
using System.Threading;

namespace Velroren.AvocetVM.Threading
{
    /// <summary>
    /// Base class for locks, giving basic 
    /// functionalities for aquiring and releasing locks.
    /// </summary>
    public abstract class LockBase : IDisposable
    {
        #region Fields
        /// <summary>
        /// Field to store the underlying <see cref="ReaderWriterLockSlim" />.
        /// </summary>
        private ReaderWriterLockSlim _lock;

        /// <summary>
        /// Flag denoting if this instance is already disposed.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// Default destructor, called from finalizer.
        /// </summary>
        ~LockBase()
        {
            // A finalizer runs on its own thread, so it cannot release a lock held by another
            // thread. Dispose(false) only marks the instance disposed.
            this.Dispose(false);
        }

        /// <summary>
        /// Protected constructor
        /// </summary>
        /// <param name="lock">The underlying lock.</param>
        protected LockBase(ReaderWriterLockSlim @lock)
        {
            this._lock = @lock;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating wether this instance is already disposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return this._disposed; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Public dispose method.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Protected internal method to access the underlying
        /// <see cref="ReaderWriterLockSlim"/>.
        /// </summary>
        protected internal ReaderWriterLockSlim Lock
        {
            get
            {
                // After dispose, the held lock reference is unreachable. Subclasses must therefore
                // release the lock before base.Dispose.
                if (this._disposed)
                {
                    throw new ObjectDisposedException("Can't access lock for disposed object.");
                }
                return this._lock;
            }
        }

        /// <summary>
        /// Implements the dispose operations.
        /// Reflects whether the instance is disposed
        /// or garbage collected.
        /// </summary>
        /// <param name="disposing">Dispose mode flag.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                this._disposed = true;
                if (disposing)
                {
                    // Explicit disposal has already done the work, so the finalizer is skipped.
                    GC.SuppressFinalize(this);
                }
                if (this._lock != null)
                {
                    this._lock = null;
                }
            }
        }

        /// <summary>
        /// Acquires a read lock without timeout.
        /// </summary>
        protected void AcquireReaderLock()
        {
            // -1 means wait indefinitely.
            this.AcquireReaderLock(-1);
        }

        /// <summary>
        /// Acquires a read lock. Specifies a timeout.
        /// </summary>
        /// <param name="milliseconds">Timeout in milliseconds.</param>
        protected void AcquireReaderLock(int milliseconds)
        {
            // The result of TryEnter is ignored. After a timeout, the caller proceeds without
            // holding the lock.
            this.Lock.TryEnterReadLock(milliseconds);
        }

        /// <summary>
        /// Acquires a write lock without timeout.
        /// </summary>
        protected void AcquireWriterLock()
        {
            this.AcquireWriterLock(-1);
        }

        /// <summary>
        /// Acquires a write lock. Specifies a timeout.
        /// </summary>
        /// <param name="milliseconds">Timeout in milliseconds.</param>
        protected void AcquireWriterLock(int milliseconds)
        {
            this.Lock.TryEnterWriteLock(milliseconds);
        }

        /// <summary>
        /// Frees the read lock if it is held.
        /// </summary>
        protected void ReleaseReaderLock()
        {
            // The lock is exited only when the current thread holds a read lock, so disposing on
            // another thread leaves it held.
            if (this.Lock.IsReadLockHeld)
            {
                this.Lock.ExitReadLock();
            }
        }
        #endregion
    }

    /// <summary>
    /// Locking class for read lock. Call <see cref="LockBase.Dispose()"/>
    /// to release the lock.
    /// </summary>
    public class ReaderLock : LockBase
    {
        #region Constructor and Destructor
        /// <summary>
        /// Constructor for a reader lock.
        /// </summary>
        public ReaderLock(ReaderWriterLockSlim readerWriterLock)
            : base(readerWriterLock)
        {
            // Acquired in the constructor. A using block holds the read lock for its scope.
            this.AcquireReaderLock();
        }

        /// <summary>
        /// Destructor as a safe guard for misbehaving clients.
        /// </summary>
        ~ReaderLock()
        {
            this.Dispose(false);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Implements the dispose operations.
        /// Frees the underlying <see cref="ReaderWriterLockSlim"/>.
        /// </summary>
        /// <param name="disposing">Dispose mode flag.</param>
        protected override void Dispose(bool disposing)
        {
            // The check prevents a second Dispose from touching Lock, which would throw once
            // disposed.
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                // Exceptions from releasing are swallowed so that base.Dispose always marks the
                // instance disposed.
                this.ReleaseReaderLock();
            }
            catch (Exception)
            {
                // swallow all exceptions
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion
    }

    /// <summary>
    /// Locking class for write lock. Call <see cref="LockBase.Dispose()"/>
    /// to release the lock.
    /// </summary>
    public class WriterLock : LockBase
    {
        #region Constructor and Destructor
        /// <summary>
        /// Constructor for a writer lock.
        /// </summary>
        /// <param name="readerWriterLock">The underlying lock.</param>
        public WriterLock(ReaderWriterLockSlim readerWriterLock)
            : base(readerWriterLock)
        {
            // Unlike ReaderLock, this class declares no finalizer of its own; LockBase's finalizer
            // still runs.
            this.AcquireWriterLock();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Implements the dispose operations.
        /// Frees the underlying <see cref="ReaderWriterLockSlim"/>.
        /// </summary>
        /// <param name="disposing">Dispose mode flag.</param>
        protected override void Dispose(bool disposing)
        {
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                if (this.Lock.IsWriteLockHeld)
                {
                    this.Lock.ExitWriteLock();
                }
            }
            catch (Exception)
            {
                // swallow all exceptions
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
