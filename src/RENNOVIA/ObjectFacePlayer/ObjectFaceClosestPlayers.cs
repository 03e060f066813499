/*
 * Turns its GameObject about the vertical axis toward the nearest object tagged "Player". Awake
 * collects the tagged transforms once. Each Update picks the closest of them, dropping destroyed
 * entries on the way, and then eases the rotation toward that player.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENNOVIA.ObjectFacePlayer {

    public class ObjectFaceClosestPlayers : MonoBehaviour {

        private List<Transform> players = new List<Transform>();

        /// <summary>
        /// The tag search runs only here, so players that appear after Awake are never tracked.
        /// </summary>
        void Awake()
        {
            GameObject[] _playerGameObjects = GameObject.FindGameObjectsWithTag("Player");
            List<Transform> _playersTransform = new List<Transform>();

            foreach (GameObject gameObject in _playerGameObjects)
            {
                _playersTransform.Add(gameObject.transform);
            }

            setTargetPlayers(_playersTransform);
        }

        void setTargetPlayers(List<Transform> _players)
        {
            players = _players;
        }

        void Update()
        {
            if (players == null)
            {
                return;
            }

            if (players.Count <= 0)
            {
                return;
            }

            Transform _closestPlayer = getClosestPlayer();
            if (_closestPlayer != null)
            {
                faceToPlayer(_closestPlayer);
            }
        }

        Transform getClosestPlayer()
        {
            Transform _closest = null;
            float _closestAngle = 0f;

            // Walks the list backwards so that RemoveAt on a destroyed player does not skip the
            // entry after it.
            for (int i = players.Count - 1; i >= 0; i--) {
                if (players[i] == null)
                {
                    players.RemoveAt(i);
                } 
                else
                {
                    // _closestAngle holds the smallest distance found so far, not an angle.
                    float _tempDistance = Vector3.Distance(players[i].transform.position, transform.position);
                    if (_closest == null)
                    {
                        _closest = players[i];
                        _closestAngle = _tempDistance;
                    }
                    else if (_tempDistance < _closestAngle)
                    {
                        _closest = players[i];
                        _closestAngle = _tempDistance;
                    }
                }
            }

            return _closest;
        }

        void faceToPlayer(Transform _player)
        {
            Vector3 dir = _player.position - transform.position;
            // Zeroing y keeps the facing horizontal, so a player above or below only turns the
            // object around its vertical axis.
            dir.y = 0;
            Quaternion targetRot = Quaternion.LookRotation(dir);
            // Slerp covers a fraction of the remaining turn each frame. At 60 fps that is 7/60 ≈
            // 0.117, so the turn slows as it closes in. Below 7 fps the factor reaches 1 and the
            // object snaps straight to the target.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * 7f);
        }
    }
}
