/*
 * Keeps one shared queue of pending employee work that any employee can draw from by role.
 * enqueueAction wraps an action kind and its JSON parameters in a new EmployeeActionTransient and
 * appends it to the list relation. getNextActionByRole removes and returns the oldest entry whose
 * kind maps to the requested role.
 */
using Quantum.Core.Data.Transient;
using Newtonsoft.Json.Linq;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeManagerTransient : Transient<EmployeeManagerTransient>, IEmployeeManagerTransient
    {
        private const string LIST_ACTION_QUEUE = "list_action_queue";

        protected override void setup()
        {
            base.setup();
        }

        public void enqueueAction(EEmployeeAction _action, JObject _params)
        {
            IEmployeeActionTransient action = Transient<EmployeeActionTransient>.make(null, false);
            action.setAction(_action);
            action.setParams(_params);
            appendListRelation(LIST_ACTION_QUEUE, (ITransient)action);
        }

        public IEmployeeActionTransient getNextActionByRole(EEmployeeWorkType _workType)
        {
            var actions = getListRelation(LIST_ACTION_QUEUE);
            // Entries for other roles keep their place. Restocker and Cashier never match, because
            // getWorkType only yields Builder, Farmer or None, so those roles always get null.
            for (int i = 0; i < actions.Count; i++)
            {
                var action = (IEmployeeActionTransient)actions[i];
                if (action.getAction().getWorkType() == _workType)
                {
                    removeTransientInListRelation(LIST_ACTION_QUEUE, (ITransient)action);
                    return action;
                }
            }
            return null;
        }
    }
}
