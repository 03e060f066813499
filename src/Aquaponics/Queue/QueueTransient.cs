/*
 * Networked record for one queue slot. It stores the queued object's id, position and rotation as
 * attributes, all listed as multiplayer keys. QueueManager sets these through the accessors.
 */
using System.Collections.Generic;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;
using UnityEngine;

namespace Aquaponics.Queue
{
    public class QueueTransient : Transient<QueueTransient>, IQueueTransient
    {
        const string OBJECT_ID = "object_id";
        const string POSITION = "position";
        const string ROTATION = "rotation";
        
        protected override void setup()
        {
            base.setup();
            
            setMultiplayerAttributeKeys(new List<string>()
            {
                OBJECT_ID,
                POSITION,
                ROTATION
            });

            // Only a missing object id gets a default, -1, so a value already present in loaded
            // data is kept. Position and rotation get no default.
            if (!hasAttribute(OBJECT_ID))
            {
                setAttribute(OBJECT_ID, -1);
            }
        }

        public void setObjectId(int _id)
        {
            setAttribute(OBJECT_ID, _id);
        }

        public int getObjectId()
        {
            return getAttribute<int>(OBJECT_ID);
        }
        
        public void setPosition(Vector3 _position)
        {
            setAttribute(POSITION, _position);
        }

        public Vector3 getPosition()
        {
            return getAttribute<Vector3>(POSITION);
        }

        public void setRotation(Quaternion _rotation)
        {
            setAttribute(ROTATION, _rotation);
        }
        
        public Quaternion getRotation()
        {
            return getAttribute<Quaternion>(ROTATION);
        }
    }
}
