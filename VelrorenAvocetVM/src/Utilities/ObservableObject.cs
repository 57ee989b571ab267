using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Velroren.AvocetVM.Portable;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Utilities
{
	[DataContract]
	public abstract class ObservableObject : INotifyPropertyChanged
	{
		#region Constructor
		/// <summary>
		/// Starts the event with an empty handler so it is never null and can be invoked without a
		/// check.
		/// </summary>
		protected ObservableObject()
		{
			//	Event is always initialised. This way there can be no null checks when it is invoked.
			PropertyChanged = delegate { };
		}

		/// <summary>
		/// The data contract serializer skips constructors and field initializers, so the event and
		/// the dictionaries are set up here before the members are read.
		/// </summary>
		[OnDeserializing]
		private void InitializeOnDeserializing(StreamingContext context)
		{
			PropertyChanged = delegate { };
			_propertyDependencies = new Dictionary<string, List<string>>();
			_propertyActions = new Dictionary<string, List<Action<ObservableObject, string>>>();
		}
		# endregion

		/// <summary>
		/// Runs after every PropertyChanged raise, including those for dependent names and for
		/// null, so overrides must allow a null name.
		/// </summary>
		protected virtual void AfterPropertyChange(string propertyName)
		{
		}

		protected bool SetPropertyValue<T>(ref T storageField, T newValue, Expression<Func<T>> propExpr)
		{
			// Uses object.Equals, so an equal value or reference raises no event and returns
			// false.
			if (Equals(storageField, newValue))
				return false;

			storageField = newValue;

			// Casts without checks: a body that is not a property access throws
			// InvalidCastException, not ArgumentException.
			var prop = (PropertyInfo)((MemberExpression)propExpr.Body).Member;
			RaisePropertyChanged(prop.Name);

			return true;
		}

		/// <summary>
		/// With no name given, the compiler fills in the calling member's name, so call this from
		/// inside the property setter.
		/// </summary>
		protected bool SetPropertyValue<T>(ref T storageField, T newValue, [CallerMemberName] string propertyName = "")
		{
			if (Equals(storageField, newValue))
				return false;

			storageField = newValue;

			RaisePropertyChanged(propertyName);

			return true;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Maps a source property name to the dependent property names raised after it; filled
		/// through WhenPropertyChanges.
		/// </summary>
		private Dictionary<string, List<string>> _propertyDependencies = new Dictionary<string, List<string>>();
		/// <summary>
		/// Maps a source property name to actions run after its change event, in the order they
		/// were added.
		/// </summary>
		private Dictionary<string, List<Action<ObservableObject, string>>> _propertyActions = new Dictionary<string, List<Action<ObservableObject, string>>>();

		//if propertyName is null then we will assume that all property have changed
		public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The source property is raised first, then its actions, then its dependents.
			PropertyChangedCore(propertyName);

			// A null name raises one change for all properties, and no actions or dependents run.
			if (propertyName == null)
				return;
			 
			if (_propertyActions.ContainsKey(propertyName))
			{
				_propertyActions[propertyName].ForEach(
					action => action.Invoke(this, propertyName));
			}
			
			if (!_propertyDependencies.ContainsKey(propertyName)) 
				return;

			// Only one level is followed: dependents get PropertyChangedCore, so their own actions
			// and dependents never run and cycles cannot recurse.
			_propertyDependencies[propertyName].ForEach(PropertyChangedCore);
		}

		private void PropertyChangedCore(string propertyName)
		{
			PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
			AfterPropertyChange(propertyName);
		}

		/// <summary>
		/// Raises the PropertyChanged event immediately.
		/// </summary>
		/// <param name="propertyExpression">The property expression.</param>
		protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
		{
			var propertyName = ExtractPropertyName(propertyExpression);
			RaisePropertyChanged(propertyName);
		}

		/// <summary>
		/// 	<para>Represents a property that is dependent on another property.</para>
		/// 	<para>
		/// 		This object is used by <seealso cref="ObservableObject"/> or a derived class to track property dependencies in order to
		/// 		implement a fluent interface for specifying dependencies.
		/// 		Instances of this class should be obtained through <see cref="ObservableObject.WhenPropertyChanges{T}(Expression{Func{T}})"/>.
		/// 	</para>
		/// </summary>
		public class PropertyDependency
		{
			private readonly string _propertyName;
			private readonly ObservableObject _observable;

			internal PropertyDependency(ObservableObject observable, string propertyName)
			{
				_observable = observable;
				_propertyName = propertyName;
			}

			/// <summary>
			/// Specifies that the PropertyChanged event will also be raised for a dependent property when the dependee property changes.
			/// </summary>
			/// <typeparam name="T">The dependent property type.</typeparam>
			/// <param name="propertyExpression">A lambda expression representing the dependent property, such as () => SomeProperty.</param>
			/// <returns>The current instance (so that the call can be chained with other fluent methods).</returns>
			/// <exception cref="System.ArgumentException">
			///		The dependent property is not found on the type of the observable object.
			/// </exception>
			public PropertyDependency AlsoRaisePropertyChangedFor<T>(Expression<Func<T>> propertyExpression)
			{
				var propertyName = ExtractPropertyName(propertyExpression);
				return AlsoRaisePropertyChangedFor(propertyName);
			}

			public PropertyDependency AlsoRaisePropertyChangedFor(string propertyName)
			{
				// Checks the name on the runtime type, so a derived class's properties are
				// accepted.
				if (!_observable.CheckForPropertyName(propertyName))
				{
					throw new ArgumentException(
						string.Format("Property '{0}' not found on type '{1}'.", propertyName, _observable.GetType().Name),
						propertyName);
				}

				if (!_observable._propertyDependencies.ContainsKey(_propertyName))
				{
					_observable._propertyDependencies.Add(_propertyName, new List<string>());
				}

				// Duplicate dependents are skipped, so each is raised only once per change.
				if (!_observable._propertyDependencies[_propertyName].Contains(propertyName))
				{
					_observable._propertyDependencies[_propertyName].Add(propertyName);
				}

				return this;
			}

			/// <summary>
			/// This will also execute the Action when PropertyChanged is raised for the current property,
			/// </summary>
			public PropertyDependency AlsoInvokeAction(Action<ObservableObject, string> action)
			{
				if (!_observable._propertyActions.ContainsKey(_propertyName))
				{
					_observable._propertyActions.Add(_propertyName, new List<Action<ObservableObject, string>>());
				}

				// Actions are not de-duplicated; adding the same action twice runs it twice.
				_observable._propertyActions[_propertyName].Add(action);

				return this;
			}

			public PropertyDependency AlsoInvokeAction(Action action)
			{
				// Wraps the action so that it ignores the sender and the property name.
				return AlsoInvokeAction((a, b) => action.Invoke());
			}
		}

		/// <summary>
		/// Returns a property setter action.
		/// </summary>
		public static Action<object, TProperty> ExtractPropertySetter<TProperty>(
			Expression<Func<TProperty>> propertyExpression)
		{
			if (propertyExpression == null)
			{
				throw new ArgumentNullException("propertyExpression");
			}

			var memberExpression = propertyExpression.Body as MemberExpression;
			if (memberExpression == null)
			{
				throw new ArgumentException("The expression is not a member access expression.", "propertyExpression");
			}

			var property = memberExpression.Member as PropertyInfo;
			if (property == null)
			{
				throw new ArgumentException("The member access expression does not access a property.", "propertyExpression");
			}

			var setMethod = property.SetMethod;
			if (setMethod == null)
			{
				throw new ArgumentException("The referenced property does not have a set method.", "propertyExpression");
			}
			if (setMethod.IsStatic)
			{
				throw new ArgumentException("The referenced property is a static property.", "propertyExpression");
			}

			// The setter reflects on each call; obj must be an instance of the declaring type, or
			// Invoke throws.
			return (obj, val) => setMethod.Invoke(obj, new object[] { val });
		}

		protected PropertyDependency WhenPropertyChanges<T>(Expression<Func<T>> propertyExpression)
		{
			var propertyName = ExtractPropertyName(propertyExpression);
			// Each call returns a new builder, but all of them write to the same dictionaries on
			// this object, so registrations build up.
			return new PropertyDependency(this, propertyName);
		}

		/// <exception cref="System.ArgumentException">
		///		- The expression is not a member access expression.
		///		or
		///		- The member access expression does not access a property.
		///		or
		///		- The referenced property does not have a get method.
		///		or
		///		- The referenced property is a static property.
		/// </exception>
		public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression, bool failSilently = false)
		{
			if (propertyExpression == null)
			{
				if (failSilently)
				{
					return null;
				}

				throw new ArgumentNullException("propertyExpression");
			}

			var memberExpression = propertyExpression.Body as MemberExpression;
			if (memberExpression == null)
			{
				if (failSilently)
				{
					return null;
				}

				throw new ArgumentException("The expression is not a member access expression.", "propertyExpression");
			}

			var property = memberExpression.Member as PropertyInfo;
			if (property == null)
			{
				if (failSilently)
				{
					return null;
				}

				throw new ArgumentException("The member access expression does not access a property.", "propertyExpression");
			}
			var getMethod = property.GetMethod;
			if (getMethod == null)
			{
				if (failSilently)
				{
					return null;
				}

				throw new ArgumentException("The referenced property does not have a get method.", "propertyExpression");
			}
			if (getMethod.IsStatic)
			{
				if (failSilently)
				{
					return null;
				}

				throw new ArgumentException("The referenced property is a static property.", "propertyExpression");
			}

			return memberExpression.Member.Name;
		}

		protected bool CheckForPropertyName(string propertyName)
		{
			if (string.IsNullOrEmpty(propertyName))
				return false;

			var propertyInfo = GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name == propertyName);

			// A property counts if it has a non-static getter or setter, so set-only properties
			// pass as well.
			return propertyInfo != null && (propertyInfo.GetMethod != null && !propertyInfo.GetMethod.IsStatic ||
											propertyInfo.SetMethod != null && !propertyInfo.SetMethod.IsStatic);
		}
	}
}
