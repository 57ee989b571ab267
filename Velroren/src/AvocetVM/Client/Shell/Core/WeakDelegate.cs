using System;
using System.Reflection;

namespace Velroren.AvocetVM.Client.Shell.Core
{
    /// <summary>
    /// Holds a delegate without keeping its target alive: the target is referenced weakly, and the
    /// delegate is built again on demand while the target lives. A static method is always alive.
    /// </summary>
    public class WeakDelegate
    {
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public WeakDelegate(Delegate handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            _target = handler.Target == null ? null : new WeakReference(handler.Target);
            _method = handler.Method;
            _delegateType = handler.GetType();
        }

        public bool IsAlive
        {
            get { return _target == null || _target.IsAlive; }
        }

        /// <summary>
        /// Returns the delegate, or null once its target has been collected.
        /// </summary>
        public Delegate GetDelegate()
        {
            if (_target == null)
            {
                return Delegate.CreateDelegate(_delegateType, _method);
            }

            var target = _target.Target;
            return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
        }
    }
}
