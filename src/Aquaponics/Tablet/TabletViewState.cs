/*
 * Tablet panels; None is -1, outside the panel numbers, but default(TabletViewState) is 0, which
 * is MY_STORY, not None.
 */
namespace Aquaponics.Tablet
{
    public enum TabletViewState
    {
        MY_STORY, //0
        BUY_SEED, //1
        BUY_FISH,  //2
        BUY_GROWBED, //3
        EMPLOYEE_MANAGE, //4
        CASHFLOW, //5
        FEEDBACK_FORM, //6
        BUY_RACK, //7
        BUY_NUTRIENT, //8
        None = -1
    }
}
