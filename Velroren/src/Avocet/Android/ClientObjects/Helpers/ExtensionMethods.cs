/*
 * Helpers that build an equipment image view for an item selection and test for a substring with
 * culture-aware options. GetEquipmentImage asks ImagePathHelper for a drawable name and resolves
 * it by name from the app package, falling back to the nested generic image helper when no name
 * comes back. Any exception is swallowed, so the method returns whatever view had been built so
 * far, possibly null.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using System;
using System.Globalization;
using MobileClientObjectsShared.Helpers;
using Velroren.AvocetVM.UI;
using AndroidResources = Android.Content.Res.Resources;

namespace Velroren.Avocet.Android.ClientObjects.Helpers
{
    public static class ExtensionMethods
    {
        #region ItemSelection
        public static ImageView GetEquipmentImage(this ItemSelection itemSelection, Context context,
                                                  string primaryTransactionType = "", string changeInterval = null)
        {
            ImageView imageViewSrc = null;

            try
            {
                // A blank item id returns null before any path lookup, so callers must handle a
                // missing image.
                if (string.IsNullOrWhiteSpace(itemSelection.ItemId))
                {
                    return null;
                }

                string equipImage = ImagePathHelper.GetEquipmentImagePath(itemSelection, primaryTransactionType, changeInterval);

                if (!string.IsNullOrEmpty(equipImage))
                {
                    AndroidResources res = context.Resources;

                    imageViewSrc = new ImageView(context);
                    // The drawable is resolved by name at run time within this package, so the
                    // path returned must match a drawable resource name.
                    imageViewSrc.SetImageDrawable(res.GetDrawable(res.GetIdentifier(equipImage, "drawable", context.PackageName)));
                }
                else
                {
                    imageViewSrc = ItemSelectionEx.GetGenericEquipmentImage(context);
                }
            }

            catch (Exception)
            {
            }

            return imageViewSrc;
        }
        #endregion

        #region String method
        public static bool Contains(this String sourceString, string compareStringValue, CompareOptions compareOptions, CultureInfo cultureInfo)
        {
            // IndexOf returns -1 when the text is absent, so any index of 0 or more counts as
            // found; compareOptions such as IgnoreCase decide what counts as a match.
            return cultureInfo.CompareInfo.IndexOf(sourceString, compareStringValue, compareOptions) >= 0;
        }
        #endregion

        #region ItemSelectionEx
        public static class ItemSelectionEx
        {
            public static ImageView GetGenericEquipmentImage(Context context)
            {
                ImageView imageViewSrc = new ImageView(context);

                imageViewSrc.SetImageDrawable(context.GetDrawable(Resource.Drawable.generic_equipment));

                return imageViewSrc;
            }


        }
        #endregion

    }


}
