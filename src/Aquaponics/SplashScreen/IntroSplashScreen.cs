/*
 * Splash screen that takes all its behaviour unchanged from SplashScreenLogic.
 */
using Quantum.Seed.Modules.SplashScreen;

namespace Aquaponics.SplashScreen
{
    public class IntroSplashScreen : SplashScreenLogic
    {
        
    }
}
