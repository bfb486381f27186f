/*
 * Scrolls a material's main texture. t runs 0..1 each second and repeats, and the offset is
 * OffsetSpeed times t, so (0.5, 0) slides from 0 to 0.5 and then jumps back to 0.
 */
using UnityEngine;

public class MaterialOffset : MonoBehaviour
{
    public Material MaterialToModify;
    public Vector2 OffsetSpeed;

    private Vector2 currentoffset;

    void Start ()
    {
        LeanTween.value(gameObject, updateMaterial, 0.0f, 1, 1.0f).setRepeat(-1);
    }

    void Update()
    {

    }

    public void updateMaterial(float t)
    {
        MaterialToModify.SetTextureOffset("_MainTex", OffsetSpeed * t);
    }
}
