/*
 * Flips through a texture atlas at most once every 0.025 seconds. Each step moves x by 0.2; past
 * 0.8, x wraps to 0 and y moves down one row, returning to 1 below 0.16.
 */
using UnityEngine;
 
public class GearsScroller : MonoBehaviour {
    public Material material;
    float lastTime;
    Vector2 offset;
    
    public void Start () {
        
    }
    
    void LateUpdate () {
        if (Time.time - lastTime >= 0.025f)
        {
            offset.x += 0.2f;
            if (offset.x > 0.8f)
            {
                offset.x = 0;
                offset.y -= 0.1666f; 
                if (offset.y < 0.16f)
                    offset.y = 1;
            }
            material.mainTextureOffset = offset;
            lastTime = Time.time;
        }
    }
}
