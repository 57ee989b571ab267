/*
 * Logs a mobile client in through a server business call and reports the outcome as a string: null
 * means success, anything else is a message for the user. Before the call it sets global state
 * (request config, app id, client type, tier), and on success it installs the returned identity as
 * ThreadUtils.CurrentPrincipal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;

namespace Velroren.AvocetVM.Client.Security
{
  public class MobileLoginManager
  {
    public static async Task<string> DoLogin(string username, string password, ServiceRequestConfig config = null)
    {
      try
      {
        if (config != null)
        {
          // Replaces the shared config for all later requests, not just this one.
          ServiceRequestCache.Config = config;
        }

        DataConfig.AppId = ServiceRequestCache.Config.AppId;
        DataConfig.ClientType = ClientTypeEnum.Mobile;

        FactoryContext.Tier = TierEnum.Client;

        // The password is sent only in encrypted form.
        string encryptedpassword = SymmetricCryptographer.EncryptString(password, MiscUtils.MakeCommaStringIntoByteArray(MiscUtils.versionArr));

        InvokerParameter param = new InvokerParameter("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.Security.FrmLoginBL", "TryLogin", new object[] { username, encryptedpassword, VersionInfo.SharedInterfacesVersion.ToString(), false });

        List<InvokerReturn> result = await ServiceRequestCache.BusinessInvokerRequestAsync(new List<InvokerParameter>() { param }, config).ConfigureAwait(false);

        if (result != null && result.Count > 0)
        {
          // Expects the first return value to be a list of name/value pairs with a VmAuthHeader
          // under that key; a value of another type yields null and the "Unexpected data" message.
          VmAuthHeader vmAuthHeader = (result[0].ReturnValue as List<NameValuePair>).Where(x => x.Key == "VmAuthHeader").FirstOrDefault().Value as VmAuthHeader;

          if (vmAuthHeader != null)
          {
            // Compared with the comparison from XUtils.GetStringIngoreCase; only "web" also checks
            // IsVerified, so any other type except "error" leads to success.
            if (vmAuthHeader.AuthenticationType.Equals("error", XUtils.GetStringIngoreCase()))
            {
              return "This user doesn't exist.";
            }
            else if (vmAuthHeader.AuthenticationType.Equals("web", XUtils.GetStringIngoreCase()) && !vmAuthHeader.IsVerified)
            {
              return "The password is invalid";
            }

            ThreadUtils.CurrentPrincipal = new Velroren.AvocetVM.Security.Principal(new Identity(vmAuthHeader.UserId, vmAuthHeader.UserName, vmAuthHeader.UserItemId, "vmauth", vmAuthHeader.UserProfileCode));
            return null;
          }
          else
          {
            return "Unexpected data from server.\r\nCheck your credentials.";
          }
        }
        else
        {
          return "Unable to reach the server.\r\nPlease check your connection.";
        }
      }
      catch (InvokerException inEx)
      {

        return inEx.Message;
      }
      catch (Exception ex)
      {

        // Any other exception, including one from a malformed reply, becomes its message instead
        // of propagating.
        return ex.Message;
      }
    }
  }
}
