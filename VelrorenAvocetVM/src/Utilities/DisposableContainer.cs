using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Generic container class for disposable objects.
    /// Usage: 
    /// 1- Instantiate a DisposableContainer as a member of your class where you have references to disposable objects.
    /// 2- Call Register for each disposable object 
    /// 3- When your class is being disposed (itself otherwise disposable) call the Dispose method on the DisposableContainer object
    /// </summary>
    public class DisposableContainer : IDisposable
    {
        /// <summary>
        /// Track whether Dispose has been called.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Registration order is kept; Dispose walks the list in that same order.
        /// </summary>
        private List<IDisposable> _disposables = new List<IDisposable>();

        public DisposableContainer()
        {
        }

        public void Register(IDisposable disposable)
        {
            // Nulls are ignored, so callers can register optional resources without checks.
            if (disposable != null)
            {
                _disposables.Add(disposable);
            }
        }

        /// <summary>
        /// The finalizer path also disposes the registered objects, even though those objects may
        /// already have been finalized themselves.
        /// </summary>
        ~DisposableContainer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Call Dispose to clean up resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is ignored; both paths release the same objects. An exception from
        /// one item stops the loop and leaves _isDisposed false, so a later call starts over and
        /// disposes earlier items again.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (_disposables != null)
                {
                    foreach (var disposable in _disposables)
                    {
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }

                // Set only after all items ran, making repeated Dispose calls no-ops. The list is
                // kept, so objects registered after this are never disposed.
                _isDisposed = true;
            }
        }
    }

    public static class DisposableContainerExtensions
    {
        /// <summary>
        /// The disposable may be null; Register drops it silently. Only a null container throws.
        /// </summary>
        public static void RegisterWithContainer(this IDisposable disposable, DisposableContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            container.Register(disposable);
        }
    }

}
