namespace Velroren.Avocet.Android.ClientObjects.Extentions
{
    using System;

    using Java.Lang;

    using Object = Java.Lang.Object;

    /// <summary>
    ///     Holder of a .NET object
    /// </summary>
    class JavaHolder : Object
    {
        /// <summary>
        /// The instance
        /// </summary>
        public readonly object Instance;

        /// <summary>
        ///     Initializes a new instance of the <see cref="JavaHolder" /> class.
        /// </summary>
        /// <param name="instance">The instance.</param>
        public JavaHolder(object instance)
        {
            this.Instance = instance;
        }
    }

    /// <summary>
    ///     Extension methods for Java objects
    /// </summary>
    public static class JavaObjectExtensions
    {
        /// <summary>
        /// Converts Java.Lang.Object to it's underlying .NET object
        /// </summary>
        /// <typeparam name="TObject">The type of the object.</typeparam>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidOperationException">Only Java.Lang.Object created with .</exception>
        public static TObject ToNetObject<TObject>(this Object value)
        {
            if (value == null)
            {
                return default(TObject);
            }

            var holder = value as JavaHolder;
            if (holder == null)
            {
                throw new InvalidOperationException("Unable to convert to .NET object. Only Java.Lang.Object created with .ToJavaObject() can be converted.");
            }

            return (TObject)holder.Instance;
        }

        /// <summary>
        /// Converts any .NET object to Java.Lang.Object
        /// </summary>
        /// <typeparam name="TObject">The type of the object.</typeparam>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static Object ToJavaObject<TObject>(this TObject value)
        {
            if (value == null)
            {
                return null;
            }

            return new JavaHolder(value);
        }
    }
}
