using UnityEngine;

public class FogScroler : MonoBehaviour
{
    public float speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float offset = Time.time * speed;
        // Keeping only the fractional part keeps the offset in [0,1). The texture shows the same
        // result at lower float magnitudes.
        offset = offset - Mathf.Floor(offset); // Чтобы не было потери точности и скачка из-за того, что параметр будет уезжать за 1.
                                               // Такой вариант не вызовет уплывания.
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
