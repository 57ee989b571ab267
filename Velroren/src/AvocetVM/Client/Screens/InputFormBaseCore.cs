/*
 * Helpers for input screens that work on ControlMap definitions and DataTables. AdjustForSecurity
 * recomputes each control map's Crud from an item lookup, and ApplyLabelText pairs layout controls
 * with their label controls for a formatter. The two MapData overloads copy item property values
 * into table columns keyed by control map Id, using the date in the DateTimeControlMap column.
 * ApplyItemPropertyChanges goes the other way, writing column values back into the item
 * properties. The class itself only holds two label resolver objects.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.ItemSecurity;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.Client.Screens
{
  public class InputFormBaseCore
  {
    private LabelTextResolver _labelTextResolver = new LabelTextResolver();

    private LabelTextResolverData _labelTextResolverData = new LabelTextResolverData();

    public LabelTextResolver LabelTextResolver
    {
      [DebuggerStepThrough]
      get
      {
        return _labelTextResolver;
      }
    }

    public LabelTextResolverData LabelTextResolverData
    {
      [DebuggerStepThrough]
      get
      {
        return _labelTextResolverData;
      }
    }

    public void AdjustForSecurity(ControlMapManager controlMapManager, ItemSecurityManager itemSecurityManager, Func<string,Item> getItem)
    {
      // A map whose Id gives no item keeps its Crud; with a null security manager getItem is still
      // called for each map but nothing changes.
      foreach (ControlMap controlMap in controlMapManager.ControlMaps)
      {
        Item ItemToBeSecured = getItem(controlMap.Id);

        if (itemSecurityManager != null && ItemToBeSecured != null)
        {

          // Starts from OriginalCrud, not the current Crud, so a second run recomputes from the
          // same input instead of narrowing its own earlier result.
          Crud crud = itemSecurityManager.GetCrud(ItemToBeSecured.ItemId, controlMap.Type, controlMap.Property, controlMap.OriginalCrud);

          controlMap.Crud = crud;
        }
      }
    }

    public void ApplyLabelText<T>(ControlFormatterBase<T> formatter, IControlMapManagerContainer cmmContainer, ILayoutMap layoutMap, ILayoutForm layoutForm)
    {
      // Control maps are looked up for the layout map's data context; with no manager for it, no
      // label is touched.
      ControlMapManager cmm = cmmContainer.GetControlMapManager(layoutMap.DataContext);

      if (cmm != null)
      {
        foreach (ILayoutControl layoutControl in layoutMap.Controls)
        {
          ControlMap cm = cmm[layoutControl.Id];

          if (cm != null)
          {
            IInputControl label = layoutForm.GetControlByName(cm.DataContext, cm.LabelControl);

            // With no separate label control the input control itself is formatted; if neither
            // exists, null goes through the cast to the formatter.
            if (label == null)
            {
              label = layoutForm.GetControlByName(cm.DataContext, cm.InputControl);
            }

            formatter.FormatLabel(cm, (T)label);
          }
        }
      }
    }

    public void MapData(ControlMapManager mapManager, DataTable table, Func<string, Item> getItem)
    {
      if (mapManager.ItemControlMaps.HasValues())
      {
        foreach (ControlMap itemPropertyControlMap in mapManager.ItemControlMaps)
        {
          string Id = itemPropertyControlMap.Id;

          // Missing columns are added by control map Id, typed from the property definition and
          // captioned with its name, so repeated calls add no duplicates.
          if (table.Columns.Contains(Id) == false)
          {
            string caption = itemPropertyControlMap.PropDef.Name;

            Type type = PropertyTypes.GetDataType(itemPropertyControlMap.PropDef.Type);

            DataColumn column = table.Columns.Add(Id, type);

            column.Caption = caption;
          }
        }

        // Columns come first so the row overload can assign row[Id]; only rows passing IsCurrent
        // are filled.
        foreach (DataRow dr in table.Rows)
        {
          if (dr.IsCurrent())
          {
            MapData(mapManager, dr, getItem);
          }
        }
      }
    }

    public void MapData(ControlMapManager mapManager, DataRow row, Func<string, Item> getItem)
    {
      if (mapManager.DateTimeControlMap != null)
      {
        foreach (ControlMap itemPropertyControlMap in mapManager.ItemControlMaps)
        {
          string Id = itemPropertyControlMap.Id;

          string property = itemPropertyControlMap.Property;

          Item Item = getItem(Id);

          // Every map reads the same date column, so one row's item columns are all filled for one
          // date; a null conversion leaves the column unchanged.
          DateTime? dt = TypeConvertUtils.ToNullableDateTime(row[mapManager.DateTimeControlMap.Id]);

          if (dt != null)
          {
            row[Id] = Item.GetPropertyDbValue(property, dt.Value);
          }
        }
      }
    }

    public void ApplyItemPropertyChanges(ControlMapManager mapManager, DataTable table, Func<string, Item> getItem)
    {
      if (mapManager.DateTimeControlMap != null)
      {
        foreach (ControlMap itemPropertyControlMap in mapManager.ItemControlMaps)
        {
          string Id = itemPropertyControlMap.Id;

          string property = itemPropertyControlMap.Property;

          Item Item = getItem(Id);

          // getItem must return an item for each map Id, since its property is fetched before any
          // row is read.
          ItemProperty ItemProperty = Item.GetProperty(property);

          foreach (DataRow row in table.Rows)
          {
            if (row.IsCurrent())
            {
              DateTime? dt = TypeConvertUtils.ToNullableDateTime(row[mapManager.DateTimeControlMap.Id]);

              if (dt != null)
              {
                // SetValue gets the row's date, ItemDates.End and this map's cell value.
                ItemProperty.SetValue(dt.Value, ItemDates.End, row[Id]);
              }
            }
          }

          // Runs once per property after all rows are written, not per row.
          ItemProperty.CombineEqualValues(0);
        }
      }
    }

    public void SetActiveUomForControl(Velroren.AvocetVM.Client.UI.IInputControlManager manager, string controlMapId, string screenUom, bool forceRefresh)
    {
      // A null manager makes this a no-op.
      if (manager != null)
      {
        manager.SetScreenUom(controlMapId, screenUom, forceRefresh);
      }
    }
    public static bool ShouldRowBeVisible(DataRow row, string rowStatusColumn, string transactionType)
    {
      // A blank status falls back to "RAW": an empty status cell with transaction type X checks
      // the Read permission for X and RAW.
      string RowStatus = MiscUtils.GetFirstNonBlank(row.GetString(rowStatusColumn, DataRowVersion.Default), "RAW");
      return SecurityCache.GetTypePermission(transactionType, RowStatus, null).Read;
    }
  }

}
