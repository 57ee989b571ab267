/*
 * Defines a row type for role impersonation settings, holding a role name and an effective flag,
 * and a separate class supplying the localized header labels for those two columns through ResMgr.
 */
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Client.UI.UserPreferences
{
    public class RoleImpersonationColumns
    {
        public string RoleName { get; set; }
        public bool IsEffective { get; set; }
    }

    public class RoleImpersonationHeaderColumns
    {
        public string RoleNameLabel
        {
            get
            {
                return ResMgr.GetString("RoleImpersonationSettingsScreen.RoleNameLabel", "Role Name");
            }
        }

        public string IsEffectiveLabel
        {
            get
            {
                return ResMgr.GetString("RoleImpersonationSettingsScreen.IsEffectiveLabel", "Is Effective");
            }
        }
    }
}
