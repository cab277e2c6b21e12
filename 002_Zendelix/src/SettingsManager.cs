using System;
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
                if (!_isTestDriven)
                {
                    _isTestDriven = NSUserDefaults.StandardUserDefaults.BoolForKey("test_driven");
                }
                return _isTestDriven;
            }
        }

        public void SetString(string key, string value)
        {
            if (value != null)
                NSUserDefaults.StandardUserDefaults.SetString(value, key);
            else
                NSUserDefaults.StandardUserDefaults.RemoveObject(key);

            if (_backCmpatibilityMode)
                NSUserDefaults.StandardUserDefaults.SetString(value, key);
        }
        public void SetObject(string key, object value)
        {
            if (value != null)
                if (value is DateTime)
                    NSUserDefaults.StandardUserDefaults.SetString(((DateTime)value).ToString(), key);
                else
                    NSUserDefaults.StandardUserDefaults.SetString(value.ToString(), key);
            else
                NSUserDefaults.StandardUserDefaults.RemoveObject(key);

            if (_backCmpatibilityMode && value != null)
                NSUserDefaults.StandardUserDefaults.SetString(value.ToString(), key);
        }

        #endregion
    }
}
