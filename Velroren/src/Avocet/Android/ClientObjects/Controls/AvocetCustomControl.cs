using System.ComponentModel;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    using System;
    using System.Linq;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.Views;
    using global::Android.Widget;

    using Velroren.AvocetVM.Client.Controls;
    using Velroren.AvocetVM.Client.Mobile.Controls;
    using Velroren.AvocetVM.Client.Utilities;
    using Velroren.AvocetVM.UI;

    using Velroren.Avocet.Android.ClientObjects.Helpers;

    /// <summary>
    /// Avocet Customer control, these are controls that do not exist with the framework including validation
    /// </summary>
    public abstract class AvocetCustomControl : global::Android.Widget.LinearLayout, ICustomControl
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Identifier {get;protected set;}
        
        /// <summary>
        /// Formats the label.
        /// </summary>
        /// <param name="map">The map.</param>
        public virtual void FormatLabel(ControlMap map)
        {
        }

        /// <summary>
        /// Initialises the control.
        /// </summary>
        protected abstract void Initialise();

        /// <summary>
        /// Lays out the control.
        /// </summary>
        protected abstract void Layout();

        /// <summary>
        /// Validations the update.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="message">The message.</param>
        public abstract void ValidationUpdate(InfoEnum type, string message = null);

        /// <summary>
        /// Initializes a new instance of the <see cref="AvocetCustomControl"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        protected AvocetCustomControl(Context context) : base(context)
        {
        }

    }

    /// <summary>
    /// Generic Avocet custom control
    /// </summary>
    /// <typeparam name="T">The type of value held by the control</typeparam>
    public abstract class AvocetCustomControl<T> : AvocetCustomControl, IComponent, IInputControlValue<T>, IInputControl, IControlState, IEndEditable, IEditEnded
    {
        protected T _value;

        /// <summary>
        /// Gets or sets the site.
        /// </summary>
        /// <value>
        /// The site.
        /// </value>
        public ISite Site {get;set;}

        /// <summary>
        /// Occurs when [disposed].
        /// </summary>
        public event EventHandler Disposed;
        
        /// <summary>
        /// Gets or sets a value indicating whether [copying from value to editor].
        /// </summary>
        protected bool CopyingFromValueToEditor { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [copying from editor to value].
        /// </summary>
        protected bool CopyingFromEditorToValue { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the current control map.
        /// </summary>
        /// <value>
        /// The current control map.
        /// </value>
        public ControlMap CurrentControlMap
        {
            get { return _currentControlMap; }
            set { _currentControlMap = value; OnSetCurrentControlMap(value); }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public T Value
        {
            get { return _value; }
            // The copy to the editor is skipped while the editor is writing the value, which stops
            // the two copy steps from calling each other in a loop.
            set
            {
                _value = value;
                if (!CopyingFromEditorToValue)
                {
                    CopyFromValueToEditor();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Hooks run only on real changes.
                if (_isEnabled == value) return;
                _isEnabled = value;
                OnIsEnabled(value);
            }
        }

        /// <summary>
        /// To be overridden in derived controls.
        /// </summary>
        /// <param name="value">Editor state for IsEnabled.</param>
        protected virtual void OnIsEnabled(bool value) { }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly == value) return;
                _isReadOnly = value;
                OnIsReadOnly(value);
                // Read-only always forces the enabled state to its opposite, so a later IsReadOnly
                // change overrides a separate IsEnabled setting.
                IsEnabled = !value;
            }
        }

        /// <summary>
        /// To be overridden in derived controls.
        /// </summary>
        /// <param name="value">Editor state for IsReadOnly.</param>
        protected virtual void OnIsReadOnly(bool value) { }

        /// <summary>
        /// Occurs when [edit ended].
        /// </summary>
        public event EventHandler<EditEndedArgs> EditEnded;

        /// <summary>
        /// Raises the <see cref="E:EditEnded" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EditEndedArgs"/> instance containing the event data.</param>
        private void _RaiseEditEnded(object sender, EditEndedArgs e)
        {
            if (EditEnded != null)
            {
                EditEnded(sender, e);
            }
        }

        /// <summary>
        /// Calls EndEdit on the editor and does whatever extra is required.
        /// This is called automatically when the control is unfocussed (if LazyUpdate is set),
        /// before Save requests and submit requests from the container.
        /// </summary>
        public void EndEdit()
        {
            CopyFromEditorToValue();
            CopyFromValueToEditor();
            EndEditCore();
            OnEndEdit();
        }

        /// <summary>
        /// To be overridden by derived controls.
        /// </summary>
        /// <seealso cref="ILayout.EndEdit"/>
        protected virtual void OnEndEdit() { }

        private void EndEditCore()
        {
            _RaiseEditEnded(this, new EditEndedArgs());
        }

        /// <summary>
        /// Occurs when [after control value changed].
        /// </summary>
        public event EventHandler<AfterControlValueChangedArgs> AfterControlValueChanged;
        
        /// <summary>
        /// Raises the <see cref="E:AfterControlValueChanged" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AfterControlValueChangedArgs"/> instance containing the event data.</param>
        public virtual void RaiseAfterControlValueChanged(object sender, AfterControlValueChangedArgs e)
        {
            if (AfterControlValueChanged != null)
            {
                AfterControlValueChanged(sender, e);
            }          
        }
        /// <summary>
        /// The default background colour
        /// </summary>
        protected global::Android.Graphics.Color DefaultBackgroundColour = global::Android.Graphics.Color.White;

        /// <summary>
        /// The default foreground colour
        /// </summary>
        protected global::Android.Graphics.Color DefaultForegroundColour = DefaultColors.DefaultForegroundColour;

        /// <summary>
        /// The default foreground read only colour
        /// </summary>
        protected global::Android.Graphics.Color DefaultForegroundReadOnlyColour = DefaultColors.DefaultForegroundReadOnlyColour;

        /// <summary>
        /// The default foreground error colour
        /// </summary>
        protected global::Android.Graphics.Color DefaultForegroundErrorColour = global::Android.Graphics.Color.Red;

        /// <summary>
        /// The default foreground warning colour
        /// </summary>
        protected global::Android.Graphics.Color DefaultForegroundWarningColour = global::Android.Graphics.Color.Orange;

        /// <summary>
        /// The default row colour
        /// </summary>
        protected global::Android.Graphics.Color DefaultRowColour = global::Android.Graphics.Color.Gray;

        /// <summary>
        /// The default alternate row colour
        /// </summary>
        protected global::Android.Graphics.Color DefaultAlternateRowColour = global::Android.Graphics.Color.LightGray;

        /// <summary>
        /// Initializes a new instance of the <see cref="AvocetCustomControl{T}"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        protected AvocetCustomControl(Context context)
            : base(context)
        {
            _isEnabled = true;
            _isReadOnly = false;
            _context = context;
            // For example "_" followed by 32 hex digits, since the "N" format has no dashes.
            Identifier = string.Format("_{0}", Guid.NewGuid().ToString("N"));
            // Self-subscription, removed again in Dispose.
            OnValidationUpdated+=AvocetCustomControlOnValidationUpdated;
        }

        /// <summary>
        /// Allows an alternating row format
        /// </summary>
        /// <param name="alternate">if set to <c>true</c> [alternate].</param>
        protected void SetAlternatingBackground(bool alternate)
        {
            // True picks the plain row colour and false the alternate one.
            this.SetBackgroundColor(alternate ? DefaultRowColour : DefaultAlternateRowColour);
        }

        /// <summary>
        /// When overridden in derived controls, provides additional handling when <see cref="CurrentControlMap"/> is set.
        /// </summary>
        /// <param name="value">Information for the context in which the control is being used, such as a data type format.</param>
        protected virtual void OnSetCurrentControlMap(ControlMap value)
        {
        }

        /// <summary>
        /// Delegate declaration
        /// </summary>
        protected delegate void ValidationUpdateHandler(InfoEnum type, string message = null);

        /// <summary>
        /// Occurs when [on validation updated].
        /// </summary>
        protected event ValidationUpdateHandler OnValidationUpdated;

        /// <summary>
        /// Validations the update.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="message">The message.</param>
        public override void ValidationUpdate(InfoEnum type, string message = null)
        {
            if (OnValidationUpdated == null) return;
            OnValidationUpdated(type, message);
        }
        
        /// <summary>
        /// Gets the error icon.
        /// </summary>
        /// <value>
        /// The error icon.
        /// </value>
        protected virtual ImageView ErrorIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the warning icon.
        /// </summary>
        /// <value>
        /// The warning icon.
        /// </value>
        protected virtual ImageView WarningIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Avocets the custom control on validation updated.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="message">The message.</param>
        protected virtual void AvocetCustomControlOnValidationUpdated(InfoEnum type, string message = null)
        {
            (_context as Activity)?.RunOnUiThread(() =>
            {
                // Controls that do not supply both icons show no validation state. The click
                // handlers are taken off and put back on so that repeated updates never attach
                // them twice.
                if (WarningIcon == null || ErrorIcon == null) return;
                WarningIcon.Click -= WarningIcon_Click;
                WarningIcon.Click += WarningIcon_Click;
                ErrorIcon.Click -= ErrorIcon_Click;
                ErrorIcon.Click += ErrorIcon_Click;

                switch (type)
                {
                    case InfoEnum.Error:
                        _ToggleIconVisibility(true, false, message);
                        break;

                    case InfoEnum.Warning:
                        _ToggleIconVisibility(false, true, message);
                        break;

                    // Any other info type hides both icons and clears both messages.
                    default:
                        _ToggleIconVisibility(false, false, null);
                        break;
                }
            });
        }

        private void _ToggleIconVisibility(bool showError, bool showWarning, string message = null)
        {
            ErrorIcon.Visibility = showError ? ViewStates.Visible : ViewStates.Gone;
            WarningIcon.Visibility = showWarning ? ViewStates.Visible : ViewStates.Gone;
            // Only the message for the icon that is shown is kept; the other is cleared.
            _errorMessage = showError ? message : string.Empty;
            _warningMessage = showWarning ? message : string.Empty;
        }

        void ErrorIcon_Click(object sender, EventArgs e)
        {
            ShowDialog("Error", _errorMessage);
        }

        void WarningIcon_Click(object sender, EventArgs e)
        {
            ShowDialog("Warning", _warningMessage);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        protected void ShowDialog(string title, string message)
        {
            var builder = new AlertDialog.Builder(base.Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            // The button only dismisses the dialog.
            builder.SetPositiveButton("Ok", (EventHandler<DialogClickEventArgs>)((o, args) => { }));
            builder.Show();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed first; the handlers are detached afterwards and the icons read
            // again through the overridable properties.
            base.Dispose(disposing);

            OnValidationUpdated -= AvocetCustomControlOnValidationUpdated;
            if (WarningIcon != null)
            {
                WarningIcon.Click -= WarningIcon_Click;
            }
            if (ErrorIcon != null)
            {
                ErrorIcon.Click -= ErrorIcon_Click;
            }
        }

        private readonly Context _context;

        private string _errorMessage;
        private string _warningMessage;

        private bool _isEnabled;
        private bool _isReadOnly;

        /// <summary>
        /// The current control map.
        /// </summary>
        private ControlMap _currentControlMap;

        /// <summary>
        /// Copies the _value to the editor.
        /// </summary>
        protected abstract void CopyFromValueToEditor();

        /// <summary>
        /// Copies the editor to _value.
        /// </summary>
        protected abstract void CopyFromEditorToValue();
    }
}
