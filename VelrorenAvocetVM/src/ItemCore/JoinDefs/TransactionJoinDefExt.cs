/*
 * Extension that writes one item id onto each join definition in a sequence, choosing the target
 * property by JoinType. Link joins receive it as LinkItemId, LinkToLink joins as
 * PrimaryLinkItemId, and the Primary and three Sibling kinds as ItemId; any other JoinType is left
 * unchanged.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
    public static class TransactionJoinDefExt
    {
        public static void SetItemIdForJoinDefs(this IEnumerable<TransactionJoinDefBase> joinDefs, string itemId)
        {
            foreach (TransactionJoinDefBase joinDef in joinDefs)
            {
                switch (joinDef.JoinType)
                {
                    case JoinTypesEnum.Link:
                        (joinDef as LinkJoinDef).LinkItemId = itemId;
                        break;
                    case JoinTypesEnum.LinkToLink:
                        (joinDef as LinkToLinkJoinDef).PrimaryLinkItemId = itemId;
                        break;
                    case JoinTypesEnum.Primary:
                    case JoinTypesEnum.Sibling:
                    case JoinTypesEnum.SiblingIntersection:
                    case JoinTypesEnum.SiblingAsAttribute:
                        joinDef.ItemId = itemId;
                        break;
                }
            }
        }
    }
}
