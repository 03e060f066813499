/*
 * Shared base for employee actions. It stores the action kind, the owning employee, the JSON
 * parameters, a started flag and a progress timer. Subclasses call base.startAction to set started
 * and zero the progress, then add elapsed time in continueAction and report back to the employee.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    public class BaseEmployeeAction : IEmployeeAction
    {
        protected EEmployeeAction enumAction;
        protected IOnlineEmployee employee;
        protected JObject actionParams;
        protected bool started;
        protected float currentProgress;

        protected BaseEmployeeAction(EEmployeeAction _action, JObject _params, IOnlineEmployee _employee)
        {
            enumAction = _action;
            employee = _employee;
            actionParams = _params;
        }

        public virtual void startAction()
        {
            started = true;
            currentProgress = 0;
        }

        public virtual void continueAction(float _deltaTime)
        { }

        public virtual void cancelAction()
        {
        }

        public bool isStarted()
        { 
            return started;
        }
    }
}
