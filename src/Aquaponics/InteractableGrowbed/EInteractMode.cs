/*
 * Interaction modes; None (0) is the default value.
 */
namespace Aquaponics.InteractableGrowbed
{
    public enum EInteractMode
    {
        None,
        DeployGrowbed,
        PutCommodity,
        HarvestCommodity
    }
}
