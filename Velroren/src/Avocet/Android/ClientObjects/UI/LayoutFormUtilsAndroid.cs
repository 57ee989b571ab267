using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;
using System;
using System.Linq;
using System.Threading;

namespace Velroren.Avocet.Android.ClientObjects.UI
{
	/// <summary>
	/// Layouts form utils implementation for android.
	/// </summary>
	public class LayoutFormUtilsAndroid
	{
		/// <summary>
		/// Applies the screen bindings to every control await configured with a binding context.
		/// </summary>
		/// <param name="layoutForm">Location where the Applying must be done.</param>
		/// <param name="source">Data source to be used to perfom Binding.</param>
		/// <param name="controlFactory">Factory instance to be used to create any missing controls.</param>
		/// <param name="controlMapManager">Control map manager matching the controls to be updated along with the data source.</param>
		public static void ApplyScreenBindings(ILayoutForm layoutForm, DataTableBindingAdapter source
			, ControlFactoryAndroid controlFactory, ControlMapManager controlMapManager)
		{
			foreach (var c in controlMapManager.ControlMaps)
			{
				_ApplyScreenBindingsCore(layoutForm, controlFactory, c);
			}
		}

		/// <summary>
		/// Applies the screen bindings to every control await configured with a binding context.
		/// </summary>
		/// <param name="layoutForm">Location where the Applying must be done.</param>
		/// <param name="controlFactory">Factory instance to be used to create any missing controls.</param>
		/// <param name="map">Location where the data binding need to be Performed.</param>
		private static void _ApplyScreenBindingsCore(ILayoutForm layoutForm, ControlFactoryAndroid controlFactory, ControlMap map)
		{
			// Lookup is by the map's own data context, not the manager's.
			var targetControl = layoutForm.GetControlByName(map.DataContext, map.InputControl);

			// When map.Control doesn't exist on the inferred layoutForm,
			// maybe contained in another layoutForm
			if (targetControl == null)
			{
				// A missing control is skipped rather than reported, since the map may belong to
				// another form.
				return;
			}

			//Resolve the control map converter from the Control factory for the control map
			controlFactory.GetInputBindingValueConverter(map);

			// Runs only after the control was found, so an empty Id is reported only for maps
			// whose control exists on this form.
			if (string.IsNullOrEmpty(map.Id))
			{
				throw new ConfigurationException(String.Format("Invalid binding source for ControlMap {0}."
					, map.Id));
			}

		}

		/// <summary>
		/// The missing avocet controls of layout form are dynamically affixed
		/// based on the control names authored in the controlmap xml file.
		/// </summary>
		/// <param name="context">Activity instance where this function is called. </param>
		/// <param name="layoutForm">Layout Form ineterface instance where the controls are affixed.</param>
		/// <param name="controlMapManager">Control map manager to get the control names which will be transformed into controls and affixed to the layout form.</param>
		/// <param name="controlFactory">Control factory instance which will create the avocet controls to be affixed to layout form.</param>
		public static void CreateMissingControls(global::Android.Content.Context context, ILayoutForm layoutForm, ControlMapManager controlMapManager
			, ControlFactoryBase<IInputControl> controlFactory)
		{
			// Only an Activity offers RunOnUiThread, so any other Context is rejected before any
			// work starts.
			var activity = context as global::Android.App.Activity;
			if (activity == null)
			{
				throw new InvalidCastException("The inferred activity cannot be null");
			}
			var dataContext = controlMapManager.DataContext;
			// One signal is owed per control map, so every branch below must call Signal exactly
			// once; a missing call leaves Wait blocked forever and an extra one throws.
			var signals = new CountdownEvent(controlMapManager.ControlMaps.Count());
			try
			{
				foreach (ControlMap controlMap in controlMapManager.ControlMaps)
				{
					if (controlMap.AutoCreateControlIdBehavior == ControlMapAutoCreateControlIdBehavior.LabelControl)
					{
						// A label is created only when none exists under that name and a name is
						// given; an empty LabelControl counts as already present and just signals.
						if (layoutForm.GetGroupLabelControlByName(dataContext, controlMap.LabelControl) == null
							&& !string.IsNullOrEmpty(controlMap.LabelControl))
						{
							// Controls are created and added on the UI thread, while this method
							// blocks on the countdown; calling it from the UI thread would
							// deadlock, because the queued actions cannot run until Wait returns.
							activity.RunOnUiThread(() =>
							{
								ILabelControl label = (ILabelControl)controlFactory.CreateGroupLabelControl(context, controlMap);
								if (label != null)
								{
									layoutForm.AddGroupLabelControl(dataContext, label);
								}
								// Signalled even when the factory returns null, so the countdown
								// still reaches zero.
								signals.Signal();
							});
						}
						else
						{
							//If the layout form already has the control, need to exit immediately to get the countdown data right
							signals.Signal();
						}
					}
					else if (layoutForm.GetControlByName(dataContext, controlMap.InputControl) == null
							&& !string.IsNullOrEmpty(controlMap.InputControl))
					{
						activity.RunOnUiThread(() =>
						{
							IInputControl control = (IInputControl)controlFactory.CreateInputControl(context, controlMap);
							if (control != null)
							{
								layoutForm.AddControl(dataContext, control);
							}
							signals.Signal();
						});
					}
					else
					{
						//If the layout form already has the control, need to exit immediately to get the countdown data right
						signals.Signal();
					}
				}

				// Blocks until every queued UI-thread creation has run, so callers see all missing
				// controls added when this returns.
				signals.Wait();
			}
			catch (Exception)
			{
				// Any failure, including an exception from the cast or from Signal, is swallowed
				// here after breaking into an attached debugger.
				System.Diagnostics.Debugger.Break();
			}
			finally
			{
				// Disposed even on failure; an action still queued on the UI thread would then
				// signal a disposed event.
				signals.Dispose();
			}
		}
	}

}
