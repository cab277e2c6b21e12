using System;
using Zendelix.Services;

namespace Zendelix.Engine
{
    public sealed partial class Profile
	{
		private ISettingsManager _settings;

        private string _token;

        /// <summary>
        /// Gets the token from profile token.
        /// </summary>
        /// <value>The token.</value>
        public string Token 
        { 
            get { return _token; }
            internal set { _token = value; }
        }

        /// <summary>
        /// The signed-in user's identity; null while nobody is signed in.
        /// </summary>
        public string Identity { get; set; }

        public event EventHandler Changed;

        public Profile (string token)
        {
            _settings = new SettingsManager ();

            //token
            Token = token;
        }

        protected void Save()
        {
            _settings.SetString (SettingsPath.TOKEN, Token);
        }

        protected void OnChanged(EventArgs e)
        {
            this.Save ();
            if (Changed != null)
                Changed (this, e);
        }
	}
}
