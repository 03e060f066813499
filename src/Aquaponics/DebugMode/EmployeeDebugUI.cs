/*
 * Floating debug text for one employee. Once bound, it rebuilds the text every frame from the
 * employee's data: its id, its current action and, when one is available, its next action. Until
 * setOnlineEmployee is called, the text is left unchanged.
 */
using Hydroponic.EmployeeSystem;

using TMPro;
using UnityEngine;

namespace Aquaponics.DebugMode
{
    public class EmployeeDebugUI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshPro textTxt;

        private OnlineEmployee onlineEmployee;


        public void setOnlineEmployee(OnlineEmployee    _onlineNpc)
        {
            onlineEmployee  = _onlineNpc;
        }


        private void Update()
        {
            if (onlineEmployee != null)
            {
                IEmployeeTransient _npc    = onlineEmployee.getData();


                string _text    = "";


                _text   += $"id: {_npc.getId()}\n";
                _text   += $"action: {_npc.getCurrentAction()}\n";

                IEmployeeActionTransient    _nextAction = _npc.peekNextAction();

                // When peekNextAction gives null, the next-action line is left out.
                if (_nextAction != null)
                {
                    _text   += $"nextAction: {_nextAction.getAction()}\n";
                }


                textTxt.SetText(_text);
            }
        }
    }
}
