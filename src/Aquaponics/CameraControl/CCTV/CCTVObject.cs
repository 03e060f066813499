/*
 * Wraps one Cinemachine virtual camera so a manager can switch it on or off by activating its
 * GameObject and can set its priority.
 */
using Cinemachine;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.CameraControl.CCTV
{
    public class CCTVObject : MonoObject
    {
        [SerializeField]
        CinemachineVirtualCamera vCam;

        public void setVCamEnabled(bool _value)
        {
            vCam.gameObject.SetActive(_value);
        }

        public void setPriority(int _priority)
        {
            vCam.Priority = _priority;
        }
    }
}
