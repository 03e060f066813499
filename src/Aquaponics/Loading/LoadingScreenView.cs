/*
 * Empty subclass that reuses the shared loading-screen logic unchanged.
 */
using Quantum.Seed.Modules.LoadingScreen;

namespace Aquaponics.Loading
{
    public class LoadingScreenView : LoadingScreenLogic
    {

    }
}
