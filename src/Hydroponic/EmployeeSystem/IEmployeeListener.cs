/*
 * Per-employee events: server start, action done and progress, role change and fired change;
 * progress carries the action's JSON parameters.
 */
namespace Hydroponic.EmployeeSystem
{
    public interface IEmployeeListener
    {
        void onEmployeeStartServer(IOnlineEmployee _onlineEmployee);
        void onEmployeeDoneAction(IOnlineEmployee _onlineEmployee, EEmployeeAction _lastAction);
        void onEmployeeProgressAction(IOnlineEmployee _onlineEmployee, EEmployeeAction _action, Newtonsoft.Json.Linq.JObject _params);
        void onEmployeeChangeRole(IOnlineEmployee _employee);
        void onEmployeeChangeFired(IOnlineEmployee _employee);
    }
}
