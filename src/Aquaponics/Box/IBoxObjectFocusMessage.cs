/*
 * Supplies the focus text for whichever box is passed in, so one provider can serve many boxes.
 */
namespace Aquaponics.Box
{
    public interface IBoxObjectFocusMessage
    {
        string getFocusMessage(IBoxObject _boxObject);
    }
}
