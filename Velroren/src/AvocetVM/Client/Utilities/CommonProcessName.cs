/*
 * String constants that name the get-data and save-data processes; being const, they are compiled
 * into callers.
 */
using System;

namespace Velroren.AvocetVM.Client.Utilities
{
    public static class CommonProcessName
    {
        public const String GetData = "__CommonProcessNames.GetData";
        public const String SaveData = "__CommonProcessNames.SaveData";
    }
}
