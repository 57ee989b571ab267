/*
 * Key and display-text pair; DateTimeHelper fills both with year or month values.
 */
using System;

namespace MobileClientObjectsShared.DataModels
{
    public class ModelBase
    {
        public String Key { get; set; }
        public String Text { get; set; }
    }
}
