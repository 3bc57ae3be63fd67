// Stand-in for the Cinemachine package: a virtual camera that sits on the transform it follows
// and looks at its target every frame.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : Behaviour
    {
        public Transform Follow;
        public Transform LookAt;

        internal override void EngineUpdate()
        {
            if (Follow != null) transform.position = Follow.position;
            if (LookAt != null) transform.LookAt(LookAt.position);
        }
    }
}
