/*
 * Finds an enum value by its [Description], the text a screen shows for it.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace PianoCompanion.Helper
{
	public static class EnumHelper<T> where T : struct
	{
		public static T ParseByDescription(string description)
		{
			foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				var attribute = field.GetCustomAttribute<DescriptionAttribute>();
				if (attribute != null && (attribute.Description == description || attribute.Description.Localized() == description))
					return (T)field.GetValue(null);
			}
			throw new ArgumentException("No " + typeof(T).Name + " is described as " + description);
		}
	}

	public static class StringExtensions
	{
		/// <summary>
		/// The translation of the text when one exists, else the text itself.
		/// </summary>
		public static string Localized(this string text)
		{
			return Zendelix.Services.Container.Instance.Get<Zendelix.Services.ILocalization>().Get(text);
		}
	}

	/// <summary>
	/// Wraps a touch handler so that it can be handed on where an EventHandler is taken.
	/// </summary>
	public sealed class UITouchEventArgs
	{
		readonly EventHandler _handler;

		public UITouchEventArgs(EventHandler handler)
		{
			_handler = handler;
		}

		public static implicit operator EventHandler(UITouchEventArgs args)
		{
			return args._handler;
		}
	}
}
