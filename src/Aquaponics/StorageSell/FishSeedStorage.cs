/*
 * A fish storage that scatters each new flock container at a random spot instead of lining it up
 * by index.
 */
using Aquaponics.FishFlock;
using UnityEngine;

namespace Aquaponics.StorageSell
{
    public class FishSeedStorage : FishSellStorage
    {
        protected override Vector3 getInitLocalPositionFish(Transform _flockObject, Transform _container)
        {
            Vector3 initPos = _flockObject.transform.localPosition;
            
            Vector2 xPosition = new Vector2(-15, 18f);
            Vector2 zPosition = new Vector2(-9, 9f);

            int randomX = Random.Range((int)xPosition.x, (int)xPosition.y);
            int randomZ = Random.Range((int)zPosition.x, (int)zPosition.y);

            // Integer picks of -15..17 and -9..8 divided by 100 give x in -0.15..0.17 and z in
            // -0.09..0.08; y stays as it was.
            initPos.x = randomX * 1f / 100f;
            initPos.z = randomZ * 1f / 100f;
            
            return initPos;
        }
    }
}
