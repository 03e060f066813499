/*
 * Holds an employee's current action and its JSON parameters as two attributes of a transient data
 * object. setup fills in None and an empty JObject only where an attribute is missing, so values
 * already present are kept. skipSaveLoad is overridden to report true.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeActionTransient : Transient<EmployeeActionTransient>, IEmployeeActionTransient
    {
        private const string ACTION_NAME = "action_name";
        private const string ACTION_PARAMS = "action_params";

        public override bool skipSaveLoad
        {
            get => true;
        }

        protected override void setup()
        {
            base.setup();
            // Because of these missing-attribute checks, calling setup again keeps any action or
            // params already assigned rather than resetting them.
            if (!hasAttribute(ACTION_NAME))
            {
                setAction(EEmployeeAction.None);
            }

            if (!hasAttribute(ACTION_PARAMS))
            {
                setParams(new JObject());
            }
        }

        public void setAction(EEmployeeAction _action)
        {
            setAttribute(ACTION_NAME, _action);
        }

        public EEmployeeAction getAction()
        {
            return getAttribute<EEmployeeAction>(ACTION_NAME);
        }

        public void setParams(JObject _params)
        {
            setAttribute(ACTION_PARAMS, _params);
        }

        public JObject getParams()
        {
            return getAttribute<JObject>(ACTION_PARAMS);
        }
    }
}
