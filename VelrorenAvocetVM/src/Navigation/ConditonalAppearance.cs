/*
 * Bindable, serializable pairing of an appearance type with a string value, both raising change
 * notifications through the base class setters. The KnownType attributes register string and the
 * numeric primitive types with the data contract serializer. Clone gives a field-by-field copy.
 */
using System;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Utilities;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Navigation
{
	[DataContract]
	[Serializable]
	[KnownType(typeof(String))]
	[KnownType(typeof(decimal))]
	[KnownType(typeof(double))]
	[KnownType(typeof(float))]
	[KnownType(typeof(int))]
	[KnownType(typeof(long))]
	[KnownType(typeof(short))]
	[KnownType(typeof(uint))]
	[KnownType(typeof(ulong))]
	[KnownType(typeof(ushort))]
	public class ConditonalAppearance : NotifyAndErrorsBase, ICloneable
	{
		ApperanceTypes apperanceType;
		string _value;

		string textColorName;
		string backgroundColorName;

		[DataMember]
		[XmlAttribute]
		public ApperanceTypes ApperanceType
		{
			get { return apperanceType; }
			set { SetValueStruct(ref apperanceType, value, "ApperanceType"); }
		}
		[DataMember]
		public string Value
		{
			get { return _value; }
			set { SetValue(ref _value, value, "Value"); }
		}

		#region ICloneable Members

		/// <summary>
		/// Assigns the backing fields directly, including the two colour names that have no
		/// property here, so building the copy raises no change notifications.
		/// </summary>
		public object Clone()
		{
			return new ConditonalAppearance()
			{
				apperanceType = this.apperanceType,
				_value = this._value,
				textColorName = this.textColorName,
				backgroundColorName = this.backgroundColorName
			};
		}

		#endregion
	}
}
