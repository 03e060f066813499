/*
 * Manager-level task hooks; onEmployeeCheckTask returns a bool, unlike the void start and progress
 * notifications.
 */
using Newtonsoft.Json.Linq;


namespace Hydroponic.EmployeeSystem
{
    public interface IEmployeeManagerListener
    {
        void onEmployeeProgressTask(IOnlineEmployee _onlineEmployee, EEmployeeAction _action, JObject _params);

        void onEmployeeStartTask(IOnlineEmployee _employee, EEmployeeAction _action, JObject _params);

        bool onEmployeeCheckTask(IOnlineEmployee _employee);
    }
}
