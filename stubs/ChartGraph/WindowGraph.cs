// Stands in for the ChartGraph window graph used by the cashflow tab (that chart package is not available here): it keeps the values it would plot.
using System.Collections.Generic;
using UnityEngine;

namespace ChartGraph
{
    public class WindowGraph : MonoBehaviour
    {
        [SerializeField]
        private int valueCount = 15;

        [SerializeField]
        private int maxValue = 100;

        private readonly List<int> values = new List<int>();

        /// <summary>The values on show, oldest first.</summary>
        public IReadOnlyList<int> Values => values;

        public void showNewRandomValues()
        {
            values.Clear();
            for (int i = 0; i < valueCount; i++)
            {
                values.Add(Random.Range(0, maxValue + 1));
            }
        }
    }
}
