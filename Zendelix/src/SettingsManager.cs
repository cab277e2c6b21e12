/*
 * Stores app settings in NSUserDefaults as strings. SetString and SetObject write them, GetString
 * and GetObject<T> read them back, and types registered through SetSerializer go through the
 * ServiceStack serializer both ways. Save<T> also updates a property on the Settings object.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Zendelix.Services;
using Zendelix.Dto;
using NSUserDefaults =  Foundation.NSUserDefaults;

namespace Zendelix
{
    /// <summary>
	/// Settings implementations are not thread-safe.
	/// </summary>
    public sealed class SettingsManager : ISettingsManager
    {
        private bool _backCmpatibilityMode;
        private static bool _isTestDriven;
        /// <summary>
        /// Types listed here are serialized on write and deserialized on read; every other type
        /// uses ToString and Convert.
        /// </summary>
        private readonly HashSet<Type> _serialized = new HashSet<Type>();
        private readonly ISerializer _serializer = new ServiceStackSerializer();

        public PianoCompanion.Engine.Services.Settings Settings { get; set; }

        public SettingsManager (bool backCmpatibilityMode = false)
        {
            _backCmpatibilityMode = backCmpatibilityMode;
        }

        #region Platform specific implementation
        /// <summary>
        /// Gets a value indicating whether this instance is test driven.
        /// </summary>
        /// <value><c>true</c> if this instance is test driven; otherwise, <c>false</c>.</value>
        public static bool IsTestDriven
        {
            get
            {
                // Only a true result is cached; while the flag is false, every access reads the
                // user defaults again.
                if (!_isTestDriven)
                {
                    _isTestDriven = NSUserDefaults.StandardUserDefaults.BoolForKey("test_driven");
                }
                return _isTestDriven;
            }
        }

        /// <summary>
        /// A null value removes the key instead of storing it.
        /// </summary>
        public void SetString(string key, string value)
        {
            if (value != null)
                NSUserDefaults.StandardUserDefaults.SetString(value, key);
            else
                NSUserDefaults.StandardUserDefaults.RemoveObject(key);

            if (_backCmpatibilityMode && value != null)
                NSUserDefaults.StandardUserDefaults.SetString(value, key);
        }
        /// <summary>
        /// A DateTime is written with ToString in the current culture; a registered type is written
        /// as serialized text; any other value is written with ToString; null removes the key.
        /// </summary>
        public void SetObject(string key, object value)
        {
            if (value != null)
                if (value is DateTime)
                    NSUserDefaults.StandardUserDefaults.SetString(((DateTime)value).ToString(), key);
                else if (_serialized.Contains(value.GetType()))
                    NSUserDefaults.StandardUserDefaults.SetString(_serializer.ToString(value), key);
                else
                    NSUserDefaults.StandardUserDefaults.SetString(value.ToString(), key);
            else
                NSUserDefaults.StandardUserDefaults.RemoveObject(key);

            if (_backCmpatibilityMode && value != null)
                NSUserDefaults.StandardUserDefaults.SetString(value.ToString(), key);
        }

        public string GetString(string key, string defaultValue = null)
        {
            return NSUserDefaults.StandardUserDefaults.StringForKey(key) ?? defaultValue;
        }

        /// <summary>
        /// A missing key yields default(T). For a nullable type the underlying type is used: for
        /// GetObject&lt;int?&gt; with stored text "5", Convert gives 5, which is then cast to int?.
        /// An enum is parsed from its name.
        /// </summary>
        public T GetObject<T>(string key)
        {
            var value = GetString(key);
            if (value == null)
                return default(T);
            if (_serialized.Contains(typeof(T)))
                return _serializer.FromString<T>(value);
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type));
        }

        #endregion

        public void SetSerializer<T>()
        {
            _serialized.Add(typeof(T));
        }

        /// <summary>
        /// Sets the settings property and stores the value under the property's name.
        /// </summary>
        public void Save<T>(T value, Expression<Func<PianoCompanion.Engine.Services.Settings, T>> property)
        {
            // The expression must be a direct property access such as s => s.X, or the cast fails;
            // the property's name becomes the storage key.
            var member = ((MemberExpression)property.Body).Member as PropertyInfo;
            // When Settings is null or the property is read-only, the value is still persisted but
            // no object is updated.
            if (Settings != null && member.CanWrite)
                member.SetValue(Settings, value);
            SetObject(member.Name, value);
        }

        /// <summary>
        /// Reloads the settings from the store.
        /// </summary>
        public Task LoadZendelixSettings()
        {
            // Completes immediately; when Settings is null, nothing is loaded.
            Settings?.Load();
            return Task.CompletedTask;
        }
    }
}
