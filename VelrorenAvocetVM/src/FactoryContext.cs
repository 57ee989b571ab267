using System;
using System.Reflection;
using System.Text;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM
{
	public class FactoryXRef
	{
		public string FactoryAssemblyName = "";
		public string FactoryClassName = "";
		public string TargetAssemblyName = "";
		public string TargetClassName = "";
		public string TargetPropery = "";

		public FactoryXRef(string factoryAssemblyName, string factoryClassName, string targetAssemblyName, string targetClassName, string targetPropery)
		{
			FactoryAssemblyName = factoryAssemblyName;
			FactoryClassName = factoryClassName;
			TargetAssemblyName = targetAssemblyName;
			TargetClassName = targetClassName;
			TargetPropery = targetPropery;
		}
	}

	/// <summary>
	/// Sets factory objects on target types by reflection, using the lists filled in the static
	/// constructor for the current tier.
	/// </summary>
	public class FactoryContext
	{
		static TierEnum tier = TierEnum.Unknown;
		public static TierEnum Tier
		{
			get { return tier; }
			set
			{
				// only do something if value changed
				if (value != tier)
				{
					// The tier is stored before wiring runs. If SetFactory throws, the tier stays
					// changed and setting the same value again will not retry the wiring.
					tier = value;

					// we only need to run this code once; after that, the tier won't change
					try
					{
						switch (tier)
						{
							// clientFactoryXRef is empty, so the Client tier wires nothing.
							case TierEnum.Client: // client set - SharedInterfaces + ClientObjects for factories
								foreach (FactoryXRef factoryXRef in clientFactoryXRef)
									SetFactory(factoryXRef);
								break;
							case TierEnum.Server: // server set - SharedInterfaces + ServerObjects for factories
								foreach (FactoryXRef factoryXRef in serverFactoryXRef)
									SetFactory(factoryXRef);
								break;
						}
					}
					catch (Exception ex)
					{
                        // The first failing entry stops the loop. Entries before it stay wired,
                        // and the original error is kept as the inner exception.
                        throw new VmLogicalException(ResMgr.GetString("FactoryContextError.Tier", "Error setting the Factory Tier"), ex);
					}
				}
			}
		}

		/// <summary>
		/// Creates a new target instance and sets its TargetPropery to a new factory instance. The
		/// target instance is then dropped, so the assignment lasts only through whatever the
		/// property setter stores elsewhere, such as static state.
		/// </summary>
		public static void SetFactory(FactoryXRef factoryXRef)
		{
			// quietly load both client or server object assembly (only one of which will exist in either environment)
			Assembly targetAssembly = AssemblyUtils.QuietlyLoadAssembly(factoryXRef.TargetAssemblyName,true);
			Assembly factoryAssembly = AssemblyUtils.QuietlyLoadAssembly(factoryXRef.FactoryAssemblyName,true);

            // if either of these are null; don't throw and error, ignore.
            // not having a ref project won't cause the factory failure, just the componentes that aren't in that envrioment
            if (targetAssembly == null || factoryAssembly == null)
                return;

			// find named class within target assembly
			Type targetType = targetAssembly.GetType(factoryXRef.TargetClassName);

			// find named factory class within appropriate environment
			Type factoryType = factoryAssembly.GetType(factoryXRef.FactoryClassName);

			// throw exception if either is not found
			if (targetType == null)
				throw new Exception(string.Format("Type not found {0}", factoryXRef.TargetClassName));
			if (factoryType == null)
				throw new Exception(string.Format("Type not found {0}", factoryXRef.FactoryClassName));

			// create target instance
			object target = null;
			object factory = null;
			// Both creations share one catch. If only the factory constructor throws, target is
			// still set, the check below passes, and null is assigned to the property.
			try
			{
				target = Activator.CreateInstance(targetType);
				factory = Activator.CreateInstance(factoryType);
			}
			catch (Exception)
			{
				// do nothing - factory and target will be null is error is found
			}
			// throw exception if instance is failed to be created
			if (target == null)
				throw new Exception(string.Format("Target not created {0}", factoryXRef.TargetClassName));

			// find factory property within target class
			PropertyInfo propertyInfo = target.GetType().GetRuntimeProperty(factoryXRef.TargetPropery);

			// throw exception if property is not found
			if (propertyInfo == null)
				throw new Exception(string.Format("Property not found {0}", factoryXRef.TargetPropery));

			// set property within target to factory.
			propertyInfo.SetValue(target, factory, null);
		}

		static FactoryXRef[] clientFactoryXRef;
		static FactoryXRef[] serverFactoryXRef;

		/// <summary>
		/// Runs before the first use of FactoryContext, so both arrays are filled before the Tier
		/// setter reads them.
		/// </summary>
		static FactoryContext()
		{
			clientFactoryXRef = new FactoryXRef[] { };

			// Entries are wired in this order. Each entry lists the factory assembly, factory
			// class, target assembly, target class and target property.
			serverFactoryXRef = new FactoryXRef[] { 
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.ItemCore.ReportGridDefCacheFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.ItemCore.ReportGridDefCache", "ReportGridDefCacheFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.ItemCore.ItemTypeDefCacheFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.ItemCore.ItemTypeDefCache", "ItemTypeDefCacheFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.ItemCore.ItemSubTypeDefCacheFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.ItemCore.ItemSubTypeDefCache", "ItemSubTypeDefCacheFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.ItemCore.ItemFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.ItemCore.Item", "ItemFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.ItemCore.ItemLinkFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.ItemCore.ItemLink", "ItemLinkFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.ItemCore.CodeListCacheFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.ItemCore.CodeListCache", "CodeListCacheFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.Resources.ResourceCacheFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.Resources.ResourceCache", "ResourceCacheFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.Security.SecurityCacheFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.Security.SecurityCache", "SecurityCacheFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.Calculations.UnitConverterCacheFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.Calculation.UnitConverterCache", "UnitConverterCacheFactory"),
				new FactoryXRef("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.Calculations.SystemConstantCacheFactory", "Velroren.AvocetVM.SharedInterfaces", "Velroren.AvocetVM.Calculation.SystemConstantCache", "SystemConstantCacheFactory")
			};
		}
	}
}
