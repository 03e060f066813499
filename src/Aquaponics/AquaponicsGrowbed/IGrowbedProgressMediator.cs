/*
 * Takes a float progress value and a bool warning flag, the same payload types as the growbed
 * transient's two events.
 */
using Aquaponics.Commodity;

namespace Aquaponics.AquaponicsGrowbed
{
    public interface IGrowbedProgressMediator
    {
        void updateProgress(float _percentageProgress);

        void setWarningStatus(bool _needMaintenance);
    }
}
