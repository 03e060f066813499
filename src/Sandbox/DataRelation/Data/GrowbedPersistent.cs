/*
 * A ScriptableObject definition of one kind of growbed, with a display name, a thumbnail sprite
 * and a deployable prefab set in the editor through serialized fields.
 */
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Sandbox.DataRelation.Data
{
    [CreateAssetMenu(fileName = "GrowbedPersistent", menuName = "Aquaponics/Growbed/Persistent", order = 0)]
    public class GrowbedPersistent : ScriptableObjectPersistent
    {
        [SerializeField] private string name;
        [SerializeField] private Sprite thumbnail;
        [SerializeField] private DeployableItem prefab;
        
        public string getName()
        {
            return name;
        }
        
        public Sprite getThumbnail()
        {
            return thumbnail;
        }
        
        public DeployableItem getPrefab()
        {
            Debug.Log($"getPrefab: {prefab}");
            
            // The value returned is read from the "prefab" attribute, not from the serialized
            // field logged on the line above.
            return getAttribute<DeployableItem>("prefab");
        }
    }
}
