/*
 * A running employee action: started, cancelled, or advanced by a time delta.
 */
namespace Hydroponic.EmployeeSystem
{
    public interface IEmployeeAction
    {
        void startAction();
        void cancelAction();
        void continueAction(float _deltaTime);

        bool isStarted();
    }
}
