/*
 * Names a target assembly, class and method, with an item id and a From–To date range;
 * ExtraArguments is get-only, so callers fill the supplied dictionary.
 */
using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Client.Screens
{
    public interface ISaveOrRetrieveParametersArgs
    {
        String AssemblyName { get; set; }
        String ClassName { get; set; }
        String MethodName { get; set; }
        String ItemId { get; set; }
        DateTime From { get; set; }
        DateTime To { get; set; }

        Dictionary<string, object> ExtraArguments { get; }
    }
}
