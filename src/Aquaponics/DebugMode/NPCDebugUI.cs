/*
 * Floating debug text for one NPC. Once bound, it is rebuilt every frame with the NPC's id and
 * current state; before setOnlineNpc is called, it stays unchanged.
 */
using Aquaponics.Npc;

using TMPro;
using UnityEngine;

namespace Aquaponics.DebugMode
{
    public class NPCDebugUI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshPro textTxt;

        private OnlineNpc onlineNpc;


        public void setOnlineNpc(OnlineNpc  _onlineNpc)
        {
            onlineNpc   = _onlineNpc;
        }


        private void Update()
        {
            if (onlineNpc != null)
            {
                string _text    = "";


                _text   += $"id: {onlineNpc.getId()}\n";
                _text   += $"state: {onlineNpc.getCurrentState()}\n";


                textTxt.SetText(_text);
            }
        }
    }
}
