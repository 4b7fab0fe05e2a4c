using UnityEngine;

public class groundGunScript : MonoBehaviour
{

    public GameObject player;
    public int speed =5;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Quaternion lookRotation = Quaternion.LookRotation(player.transform.position - transform.position);
        // Turns part of the remaining angle each frame, so the dome eases onto the player instead
        // of snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, speed * Time.deltaTime);
    }
}
