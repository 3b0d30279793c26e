using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rail beam whose FixedUpdate replaces Bullet's movement and hit test with a visual: it scrolls
/// its texture down and turns about its own axis to face the main camera. It deactivates when the
/// scroll reaches zero or the lifetime timer fires.
/// </summary>
public class Rail : Bullet
{
    public bool punchThrough;

    public string FXname;

    public int maxRicochets = 1;
    public int maxPunches = 2;

    private float lasttime;

    private IEnumerator coroutine;

    Material mat;

    float offs = 1;
    float uOffs = 1;

    public override void OnEnable()
    {
        base.OnEnable();
        AkSoundEngine.PostEvent("railShot", gameObject);

        uOffs = Random.value;
        offs = 1;
        lasttime = 0.0f;
        // .material gives this renderer its own material instance, so the offset set here does not
        // change other beams.
        mat = GetComponent<Renderer>().material;
        mat.SetTextureOffset("_MainTex", new Vector2(uOffs, offs));
    }

    public override void FixedUpdate()
    {
        if (Time.time - lasttime >= (0.032f))
        {
            // Example: starting from 1, eight steps of 0.125 taken at least 0.032 s apart reach 0,
            // so the beam lasts about 0.26 s unless the lifetime is shorter.
            offs -= 0.125f;
            mat.SetTextureOffset("_MainTex", new Vector2(uOffs, offs));
            lasttime = Time.time;
        }

        if (offs <= 0)
        {
            Disable();
        }

        transform.localEulerAngles = new Vector3(90, transform.localEulerAngles.y, transform.localEulerAngles.z);
        Vector3 relative = -GetComponent<Transform>().InverseTransformPoint(Camera.main.transform.position);
        float angle = Vector2.Angle(new Vector2(relative.z, relative.y), new Vector2(0, 1)) * Mathf.Sign(relative.z);
        GetComponent<Transform>().eulerAngles = new Vector3(GetComponent<Transform>().eulerAngles.x + 90 + angle, GetComponent<Transform>().eulerAngles.y, GetComponent<Transform>().eulerAngles.z);

    }

    public override void Disable()
    {
        AkSoundEngine.PostEvent("railExpl", gameObject);
        base.Disable();
    }
}
