/*
 * A base for change notification. FirePropertyChanged raises PropertyChanged with an event-args
 * subclass that also carries the old and new values, and handlers can cast to that subclass to
 * read them.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MelnoNia.Framework.Utility
{
	public class PropertyChangedNotifier : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// When this is called from a property setter, CallerMemberName fills in the property's
		/// name. Both values default to null.
		/// </summary>
		protected virtual void FirePropertyChanged([CallerMemberName]string propertyName = null, object oldValue = null, object newValue = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedWithValuesEventArgs(propertyName, oldValue, newValue));
		}
	}

	public class PropertyChangedWithValuesEventArgs : PropertyChangedEventArgs
	{
		public PropertyChangedWithValuesEventArgs(string propertyName, object oldValue, object newValue)
			: base(propertyName)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public object OldValue { get; }
		public object NewValue { get; }
	}
}
