/*
 * Internal manager data that queues actions with JSON parameters and hands out the next one for a
 * role; that return may be null.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;

namespace Hydroponic.EmployeeSystem
{
    internal interface IEmployeeManagerTransient : ITransient
    {
        public void enqueueAction(EEmployeeAction _action, JObject _params);

        public IEmployeeActionTransient? getNextActionByRole(EEmployeeWorkType _workType);
    }
}
