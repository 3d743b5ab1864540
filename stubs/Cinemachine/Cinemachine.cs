// Stand-in for Cinemachine: the target group is the list of weighted targets a camera frames; an impulse,
// the camera shake, is reported on the host's log.
using UnityEngine;

namespace Cinemachine {
    public class CinemachineTargetGroup : MonoBehaviour {
        [System.Serializable]
        public struct Target {
            public Transform target;
            public float weight;
            public float radius;
        }

        public Target[] m_Targets = new Target[0];
    }

    public class CinemachineCollisionImpulseSource : MonoBehaviour {
        public void GenerateImpulse() => Host.Print("Impulse " + name);
    }
}
