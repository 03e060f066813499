/*
 * Transient action entry: an action kind plus free-form JSON parameters held in a JObject.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;

namespace Hydroponic.EmployeeSystem
{
    public interface IEmployeeActionTransient : ITransient
    {
        public void setAction(EEmployeeAction _action);

        public EEmployeeAction getAction();

        public void setParams(JObject _params);

        public JObject getParams();
    }
}
