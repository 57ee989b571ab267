/*
 * Provides a base IVmCacheFactory with overridable members. SaveSecurityConfig does nothing here,
 * and every other member throws, so a derived class must override each member it expects to be
 * called.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Security
{
    public class SecurityCacheFactoryBase : IVmCacheFactory
    {
        /// <summary>
        /// Does nothing here, so the entries are discarded unless a derived class overrides this
        /// method.
        /// </summary>
        public virtual void SaveSecurityConfig(List<NameValuePair> entries)
        { }

        public virtual List<NameValuePair> GetData()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual string GetVersion()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual List<NameValuePair> GetData(List<string> roles)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsReadOnly()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual List<string> GetReadOnlyRoles(string userItemId)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
