/*
 * Loops a leaf through a box volume. Restart places it on the box's negative-x face at a random
 * height and depth, with a random share of force as its speed. FixedUpdate applies force and
 * gravity and raycasts along each step to catch hits: the leaf bounces off steep surfaces and
 * settles on flat ones. A settled leaf fades and spins down for one second before restarting, and
 * leaving the box also restarts it.
 */
using UnityEngine;

public class FlyingLeaves : MonoBehaviour
{
    Vector3 speed;
    public Vector3 force;
    float rotSpeed;
    public float gravity;
    bool grounded;
    public Transform box;
    float fading = 1;

    void Start () {
        Restart();
    }
	
	void FixedUpdate ()
    {
        if (Mathf.Abs(transform.position.x - box.position.x) > box.lossyScale.x * 0.5f || Mathf.Abs(transform.position.y - box.position.y) > box.lossyScale.y * 0.5f || Mathf.Abs(transform.position.z - box.position.z) > box.lossyScale.z *0.5f)
            Restart();

        if (!grounded)
        {
            speed += force * Time.fixedDeltaTime;
            speed.y -= gravity * Time.fixedDeltaTime;

            Vector3 prevPos = transform.position;
            transform.position += speed * Time.fixedDeltaTime;
            transform.eulerAngles+= new Vector3(0, rotSpeed * Time.fixedDeltaTime, 0);

            RaycastHit hit;
            Ray ray = new Ray(prevPos, (transform.position - prevPos).normalized);
            if (Physics.Raycast(ray, out hit, (transform.position - prevPos).magnitude))
            {
                // A normal y of 0.8 or more, which is a slope of about 37° or less, counts as
                // ground.
                if (hit.normal.y >= 0.8f) 
                {
                    // The leaf lands where it hit and fades out there; one landing near the box's
                    // sides is respawned instead.
                    transform.position = hit.point;
                    grounded = true;
                    if (Mathf.Abs(transform.position.x - box.position.x) > box.lossyScale.x * 0.45f || Mathf.Abs(transform.position.y - box.position.y) > box.lossyScale.y * 0.45f || Mathf.Abs(transform.position.z - box.position.z) > box.lossyScale.z * 0.45f)
                        Restart();

                    return;
                }
                transform.position = hit.point + (hit.normal * 0.1f);
                float prevY = speed.y;
                // A bounce keeps the vertical speed but reflects the rest and damps it to 20–50%
                // of its size, with a new random spin of up to 720 degrees per second.
                speed = Vector3.Reflect(speed, hit.normal) *(0.2f + UnityEngine.Random.value* 0.3f);
                speed.y = prevY;
                rotSpeed = UnityEngine.Random.value * 720;
            }
        }
        else
        {
            // fading drops by 1 per second, so a landed leaf lasts one second while its spin slows
            // and "_Mod" fades in step.
            fading -= Time.fixedDeltaTime;
            transform.eulerAngles += new Vector3(0, rotSpeed * fading * Time.fixedDeltaTime, 0);
            GetComponent<Renderer>().material.SetFloat("_Mod", fading);
            if (fading <= 0)
                Restart();
        }
    }

    void Restart()
    {
        // Random.value times 2 gives a speed between 0 and 2 times force.
        speed = force * UnityEngine.Random.value * 2;
        transform.position = new Vector3(box.position.x - (box.lossyScale.x * 0.5f), box.position.y + (box.lossyScale.y * (UnityEngine.Random.value - 0.5f)), box.position.z + (box.lossyScale.z * (Random.value - 0.5f)));
        rotSpeed = UnityEngine.Random.value * 720;
        GetComponent<Renderer>().material.SetFloat("_Mod", 1);
        fading = 1;
        grounded = false;
    }
}
