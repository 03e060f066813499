/*
 * An IView that is shown and refreshed with a list of objective entries.
 */
using System.Collections.Generic;
using Quantum.Core.View;
using UnityEngine.UI;

namespace Aquaponics.Objective
{
    public interface IObjectiveView : IView
    {
        void show();

        void updateItems(List<IObjectiveViewData> _objectiveViewDatas);
    }
}
