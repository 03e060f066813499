/*
 * Shows an employee's name above it in a 3D text label. A null record clears the label, and
 * otherwise the name is uppercased and followed by a newline.
 */
using Quantum.Core.Objects;
using TMPro;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeUIStatus : MonoObject
    {

        [SerializeField]
        private TextMeshPro textTxt;
        
        public void updateUIStatus(
            IEmployeeTransient _transient
        )
        {
            // OnlineEmployee passes the new data on every change, including null, so this path
            // blanks the label.
            if (_transient == null)
            {
                this.textTxt.text = "";
                return;
            }
            
            string finalStr = "";
            
            finalStr += _transient.getName().ToUpper() + "\n";
            
            this.textTxt.SetText(finalStr, true);
        }
    }
}
