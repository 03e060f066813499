/*
 * Shows the enemy's current hit points in a text label. The label is written once at start and
 * again after each hp change that the base class reports through onHpChanged.
 */
using Quantum.Seed.Modules.CoopHunting;
using TMPro;
using UnityEngine;

namespace Sandbox.DataRelation.CoopKilling
{
    public class Enemy : HpDamageReceiverLogic
    {
        [SerializeField] private TMP_Text hpText;
        
        protected override void onStart()
        {
            base.onStart();
            updateHp();
        }

        protected override void onHpChanged(float _oldValue, float _newValue)
        {
            base.onHpChanged(_oldValue, _newValue);
            updateHp();
        }

        private void updateHp()
        {
            hpText.text = "HP: " + hp;
        }
    }
}
