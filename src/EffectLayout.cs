/*
 * Scales a particle effect placed under a UI parent to match the parent's scale and the screen's
 * aspect. Awake caches the children's original particle sizes and speeds; Start applies the offset
 * and scaling once.
 */
using UnityEngine;

public class EffectLayout : MonoBehaviour
{
    public float InitialSize = 255;//5.1版本特效界面为2.0，但带入的是13.3，所以取的值是5.1的分辨率高度128，乘以2等于255
    public bool isUpdateSpeed = true;
    public bool isUpdateSize = true;
    public bool isUpdateScale = true;
    public bool isUpdateGravity = true;
    public Vector2 OffsetPosition;
    public bool isUpdateVelocityLifeTime = false;

    public ParticleSystem[] particles;

    private TrailRenderer[] trailRender;

    private float[] startSize;
    private float[] startSpeed;

    private void Awake()
    {
        particles = GetComponentsInChildren<ParticleSystem>();
        trailRender = GetComponentsInChildren<TrailRenderer>();
        startSize = new float[particles.Length];
        startSpeed = new float[particles.Length];
        for (int i = 0; i < startSize.Length; i++)
        {
            // The original values are cached so that size and speed are always derived from the
            // authored values and not from earlier scaled ones.
            startSize[i] = particles[i].startSize;
            startSpeed[i] = particles[i].startSpeed;
        }
    }

    void Start()
    {
        UpdateEffectScale();
    }

    private void UpdateEffectScale()
    {
        transform.localPosition = new Vector3(OffsetPosition.x, OffsetPosition.y, transform.localPosition.z);
        // A parent x scale of 255 with the default InitialSize gives a scale of 1.
        float scale = transform.parent.localScale.x / InitialSize;//5.1版本的实际像素
        float widthRatio = Screen.width / Singleton<Config>.instance.layoutUIRelativeResolution.x;
        float heightRatio = Screen.height / Singleton<Config>.instance.layoutUIRelativeResolution.y;
        // Effects shrink only on screens relatively taller than the reference. With a 1280x720
        // reference on a 1280x960 screen, the ratios are 1 and 1.333, so realRatio is 0.75 times
        // scale.
        float realRatio = widthRatio < heightRatio ? scale * widthRatio / heightRatio : scale;

        if (isUpdateScale)
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }

        for (int i = 0; i < trailRender.Length; i++)
        {
            // Trail widths and gravity are multiplied onto their current values rather than onto
            // cached originals.
            trailRender[i].startWidth *= realRatio;
            trailRender[i].endWidth *= realRatio;
        }


        for (int i = 0; i < particles.Length; i++)
        {
            if (isUpdateSize)
            {
                particles[i].startSize = startSize[i] * realRatio;
            }

            if (isUpdateSpeed)
            {
                particles[i].startSpeed = startSpeed[i] * realRatio;
            }

            if (isUpdateGravity)
            {
                particles[i].gravityModifier *= realRatio;
            }
        }
    }
}
