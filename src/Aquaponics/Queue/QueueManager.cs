/*
 * Keeps a first-in, first-out line of QueueTransient records placed on the queuePoints transforms,
 * one point per slot. When the server starts, it rebuilds the line from existing transients
 * ordered by id. Joining and advancing both recompute position and rotation for every entry and
 * report each entry to the IQueueListener. After that, onQueued or onDequeued fires. Capacity
 * equals the number of queue points.
 */
using System.Collections.Generic;
using System.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Queue
{
    public class QueueManager : QuantumNetworkBehaviour
    {
        [SerializeField] List<Transform> queuePoints;

        private Queue<QueueTransient> queue = new Queue<QueueTransient>();

        private IQueueListener listener;

        public override void OnStartServer()
        {
            base.OnStartServer();
            if (Transient<QueueTransient>.isNotEmpty())
            {
                loadQueue();
            }
        }

        private void loadQueue()
        {
            List<QueueTransient> transients = new List<QueueTransient>();
            foreach (KeyValuePair<int, ITransient> item in Transient<QueueTransient>.getInstances())
            {
                QueueTransient t = (QueueTransient)item.Value;
                transients.Add(t);
            }
            // Sorted by ascending id, so the lowest id ends up at the front.
            transients.Sort((_a, _b) =>
            {
                if (_a.getId() == _b.getId())
                {
                    return 0;
                }
                return _a.getId() < _b.getId() ? -1 : 1;
            });

            foreach (QueueTransient transient in transients)
            {
                queue.Enqueue(transient);
            }
        }

        public void setQueueListener(IQueueListener _listener)
        {
            listener = _listener;
        }

        public bool JoinQueue(IQueueObject _queueObject)
        {
            if (isQueueFull())
            {
                return false;
            }
            
            // A new transient is made for each join. Its position and rotation are filled in by
            // updateQueuePositions.
            QueueTransient t = Transient<QueueTransient>.make(null, true, null);
            t.setObjectId(_queueObject.getQueueObjectId());
            queue.Enqueue(t);

            updateQueuePositions();
            
            listener?.onQueued(t);
            
            return true;
        }

        public void nextQueue()
        {
            if (queue.Count > 0)
            {
                // The transient is only taken out of the line here; what happens to it next is
                // left to onDequeued.
                IQueueTransient t = queue.Dequeue();

                updateQueuePositions();

                listener?.onDequeued(t);
            }
        }

        void updateQueuePositions()
        {
            int i = 0;
            foreach (QueueTransient t in queue)
            {
                // JoinQueue's capacity check keeps the index below queuePoints.Count.
                Vector3 tPosition = queuePoints[i].position;
                Quaternion tRotation = queuePoints[i].rotation;
                // Everyone but the first faces the point ahead of them in the queue.
                if (i != 0)
                {
                    tRotation = Quaternion.LookRotation(queuePoints[i - 1].position - tPosition);
                }
                
                t.setPosition(tPosition);
                t.setRotation(tRotation);
                
                listener?.onQueueUpdated(t);
                
                i++;
            }
        }
        
        
        public bool isQueueFull()
        {
            // With 4 queue points, the fifth JoinQueue call returns false.
            return queue.Count >= queuePoints.Count;
        }

        public bool isQueueEmpty()
        {
            return queue.Count == 0;
        }
        
        public bool isTheNextDequeueObject(IQueueObject _queueObject)
        {
            // Queue.Peek throws on an empty queue, so call this only when isQueueEmpty returns
            // false.
            return queue.Peek().getObjectId() == _queueObject.getQueueObjectId();
        }

        public IQueueTransient getQueueTransient(IQueueObject _queueObject)
        {
            // Returns null when no entry carries the object's id.
            return queue.FirstOrDefault(_t => _t.getObjectId() == _queueObject.getQueueObjectId());
        }
        
        
        
        public override bool Weaved()
        {
            return true;
        }
    }
}
