/*
 * Event data carrying a ServiceException; the constructor stores it, and the public setter lets
 * handlers replace it.
 */
using System;

namespace Zendelix.Services
{
    public sealed class ServiceErrorEventArgs : EventArgs
    {
        public ServiceException ServiceException
        {
            get;
            set;
        }

        public ServiceErrorEventArgs(ServiceException ex)
        {
            this.ServiceException = ex;
        }
    }
}
