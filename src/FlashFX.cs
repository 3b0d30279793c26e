/*
 * Draws a lightning-like streak while the parent player's SpeedDelta is positive. A trailing point
 * chases this object, and one random flash from the array is stretched between this object and a
 * scattered copy of that point, then rolled to face the main camera. The previous frame's flash is
 * hidden first, so at most one shows at a time. When the player is not moving, the trailing point
 * snaps back and the face object is hidden.
 */
using UnityEngine;

public class FlashFX : MonoBehaviour
{
    public Transform[] flash;
    public float distance = 1;
    public float scatter = 1;
    Vector3 flashPosition;
    int lastFlash;
    public GameObject face;
    public PlayerData playerData;

    void Start()
    {
        flashPosition = transform.position;
        playerData = GetComponentInParent<PlayerData>();
    }

    void LateUpdate()
    {
        flash[lastFlash].gameObject.SetActive(false);

        if (playerData.SpeedDelta > 0)
        {
            Vector3 dif = transform.position - flashPosition;
            float magnitude = dif.magnitude;
            Vector3 normal = dif.normalized;
            if (distance == 0)
                distance = 0.01f;
            // The trailing point closes 4·dt/distance of the gap each frame; with distance 1 at 50
            // fps that is 8%.
            flashPosition += dif * Time.deltaTime * 4 / distance;

            lastFlash = Random.Range(0, flash.Length);
            flash[lastFlash].gameObject.SetActive(true);

            Vector3 wrongFlashPosition = flashPosition + new Vector3(Random.value - 0.5f, 0, Random.value - 0.5f) * scatter;
            magnitude = (transform.position - wrongFlashPosition).magnitude;
            if (magnitude == 0)
                magnitude = 0.01f;
            normal = (transform.position - wrongFlashPosition).normalized;

            flash[lastFlash].position = (transform.position + wrongFlashPosition) * 0.5f;
            flash[lastFlash].forward = normal;
            flash[lastFlash].Rotate(flash[lastFlash].transform.up, 90);
            // The length along local x matches the gap, and the texture scale below uses the same
            // factor so the pattern tiles instead of stretching.
            flash[lastFlash].localScale = new Vector3(magnitude * 0.8f, 1.2f, 1.2f);

            flash[lastFlash].gameObject.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(magnitude * 0.8f, 1));


            // Для проверки находится ли камера перед или за мечом-лучём
            flash[lastFlash].eulerAngles = new Vector3(90, flash[lastFlash].eulerAngles.y, flash[lastFlash].eulerAngles.z); // На случай лишнего поворота - обнулить, что бы не дополнялся угол и смена знаков .x.y.

            Vector3 pos = - flash[lastFlash].InverseTransformPoint(Camera.main.transform.position); // Наверное можно и через дот преобразовать, но мне так понять легче. Ось ОХ и так нас не интересует
            // This is the signed angle of the camera around the flash's long axis, measured in its
            // local z-y plane and added below to roll the quad toward the camera.
            float angle = Vector2.Angle(new Vector2(pos.z, pos.y), new Vector2(0,1)) * Mathf.Sign(pos.z);
            flash[lastFlash].eulerAngles = new Vector3(flash[lastFlash].eulerAngles.x + (90 + angle), flash[lastFlash].eulerAngles.y, flash[lastFlash].eulerAngles.z);

            if (face != null) face.SetActive(true);
        }
        else
        {
            if (face != null) face.SetActive(false);
            flashPosition = transform.position;
        }
    }
}
