using System;
using System.Linq;
using System.Reflection;

namespace Velroren.AvocetVM.Utilities
{

    /// <summary>
    /// Reflected Invoke Wrapper
    /// </summary>
    public class ReflectedInvoke
    {
        private ReflectedInvoke() { }

        /// <summary>
        /// The target is not disposed afterwards. Parameter types come from the runtime types of
        /// the arguments, so a null argument throws NullReferenceException. A null parms array
        /// looks up a parameterless overload.
        /// </summary>
        public static object DynamicInvokeNoDispose(object targetObject, string methodToInvoke, params object[] parms)
        {
            Type[] parameterTypes = new Type[] { };
            if (parms != null)
            {
                parameterTypes = new Type[parms.Length];
                for (int ii = 0; ii < parms.Length; ii++)
                {
                    parameterTypes[ii] = parms[ii].GetType();
                }
            }

            // GetRuntimeMethod searches public methods only.
            var doit = targetObject.GetType().GetRuntimeMethod(methodToInvoke, parameterTypes);
            if (doit == null)
            {
                throw new Exception(string.Format("Method not found {0}", methodToInvoke));
            }
            return doit.Invoke(targetObject, parms);
        }

        /// <summary>
        /// Create an object from the given name and invoke the method based upon the name and type of parameters.
        /// Dynamic Invocation of classes that have different interfaces on different platforms.  If the created
        /// object has a Dispose method, it is called after the invocation.
        /// </summary>
        /// <param name="assembly">Assembly Full Name ('Velroren.AvocetVM.Avocet'):  This assumes it will in the correct path or has been vorloaded into the AppDomain.</param>
        /// <param name="typeToInvoke">object type we want to find (namespace and type name) we want our class (ie. "Velroren.AvocetVM.Avocet.VMCompatibility")</param>
        /// <param name="methodToInvoke">Method to call</param>
        /// <param name="parms">Parameters - need to be in the exact order and type as the given method.</param>
        /// <returns></returns>       
        public static object DynamicInvoke(string assembly, string typeToInvoke, string methodToInvoke, params object[] parms)
        {
            // Dispose is found by name among all runtime methods, including non-public ones,
            // taking the first overload that has no parameters. If the invoked method throws,
            // Dispose is not called.
            object targetObject = AssemblyUtils.CreateInstance(typeToInvoke, assembly);
            Type[] parameterTypes = new Type[] { };
            if (parms != null)
            {
                parameterTypes = new Type[parms.Length];
                for (int ii = 0; ii < parms.Length; ii++)
                {
                    parameterTypes[ii] = parms[ii].GetType();
                }
            }

            var doit = targetObject.GetType().GetRuntimeMethod(methodToInvoke, parameterTypes);
            if (doit == null)
            {
                throw new Exception(string.Format("Method not found {0}", methodToInvoke));
            }
            object returnValue = doit.Invoke(targetObject, parms);

            var dispose = targetObject.GetType().GetRuntimeMethods().FirstOrDefault(x => x.Name == "Dispose" && x.GetParameters().Length == 0);
            if (dispose != null)
            {
                dispose.Invoke(targetObject, null);
            }

            return returnValue;
        }
    }
}
