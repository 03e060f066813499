/*
 * One construction step: its part key and a list of int prerequisites, both set and read directly.
 */
using System.Collections.Generic;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Aquaponics.ConstructionSystem
{
    public interface IConstructionStepTransient : ITransient
    {
        void setPartKey(int _partKey);
        
        int getPartKey();

        void setPrerequisites(List<int> _prerequisites);
        
        List<int> getPrerequisites();
    }
}
