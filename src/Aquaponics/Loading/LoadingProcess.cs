/*
 * Persistent singleton that calls its own instance accessor when it starts.
 */
using Quantum.Core.Common;

namespace Aquaponics.Loading
{
    public class LoadingProcess : DDOLSingleton<LoadingProcess>
    {
        protected override void onStart()
        {
            base.onStart();
            getInstance();
        }
    }
}
