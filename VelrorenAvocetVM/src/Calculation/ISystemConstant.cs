using System;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// A named constant valid between Start and End.
    /// </summary>
    public interface ISystemConstant
    {
        string Name { get; }
        /// <summary>
        /// This defines that this constant is stored at which level:
        ///     + at item level: context is itemId;
        ///     + at UPR level: context is userProductRoleId;
        ///     + at business location level: context is locationId;
        /// </summary>
        string Context { get; }
        DateTime Start { get; }
        DateTime End { get; }

   }
}
