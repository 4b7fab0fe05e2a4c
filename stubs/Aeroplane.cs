// Stand-in for the Standard Assets aeroplane scripts: only what the game calls, a plain chase flight.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Aeroplane
{
    public class AeroplaneController : MonoBehaviour
    {
        public float speed = 20;
        void Update() => transform.position = transform.position + transform.forward * (speed * Time.deltaTime);
    }

    public class AeroplaneAiControl : MonoBehaviour
    {
        public float turnSpeed = 1;
        Transform target;
        public void SetTarget(Transform target) => this.target = target;
        void Update()
        {
            if (target != null)
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), turnSpeed * Time.deltaTime);
        }
    }
}
