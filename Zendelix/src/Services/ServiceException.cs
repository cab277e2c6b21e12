/*
 * Exception carrying an ApiErrorCode and a numeric StatusCode, both settable only inside the
 * assembly.
 */
using System;

namespace Zendelix.Services
{
    public sealed class ServiceException : Exception
    {
        internal ApiErrorCode ApiErrorCode
        {
            get;
            set;
        }

        public int StatusCode
        {
            get;
            internal set;
        }
    }
}
