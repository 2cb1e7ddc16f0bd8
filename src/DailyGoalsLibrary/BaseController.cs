/*
 * Lets derived controllers tell subscribers to refresh, sending no event data.
 */
using System;

namespace DailyGoalsLibrary
{
    public abstract class BaseController
    {
        public event EventHandler RefreshRequested;

        protected virtual void RaiseRefreshRequested()
        {
            // Copying the delegate keeps the null check and the call consistent.
            EventHandler handler = RefreshRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
