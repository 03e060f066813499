/*
 * Queue entry data: an object id plus a Unity position and rotation, with a getter and setter for
 * each.
 */
using UnityEngine;

namespace Aquaponics.Queue
{
    public interface IQueueTransient : Quantum.Core.Data.Transient.ITransient
    {
        public int getObjectId();
        public Vector3 getPosition();
        public Quaternion getRotation();

        public void setObjectId(int _id);
        public void setPosition(Vector3 _position);
        public void setRotation(Quaternion _rotation);

    }

}
