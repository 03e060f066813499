/*
 * Employee entry states; beyond locked and unlocked, HIRED marks an employee already taken on.
 */
namespace Aquaponics.Tablet
{
    public enum EmployeeItemState
    {
        LOCKED
        , UNLOCKED
        , HIRED
    }
}
