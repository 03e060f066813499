/*
 * Puts the working animation on a character and turns it off again, and hides or shows the whole
 * NPC object by activating its GameObject.
 */
using Aquaponics.Character;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Cashier.CashierMachine
{
    public class OfflineCashierNpc : MonoObject
    {
        [SerializeField] private CharacterObject characterObject = null;
        
        public void startWorking()
        {
            characterObject.playAnimation(EAnimationParameter.Working);
        }

        public void stopWorking()
        {
            characterObject.stopAnimation(EAnimationParameter.Working);
        }

        public void hide()
        {
            this.gameObject.SetActive(false);
        }

        public void show()
        {
            this.gameObject.SetActive(true);
        }
    }
}
