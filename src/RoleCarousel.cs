/*
 * Cycles a set of transforms through fixed positions while the object is enabled: each one glides
 * to the next slot, rests, then the cycle repeats. Awake records the start positions and reads the
 * timings from GlobalManager. OnEnable puts every transform back in place and starts the
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class RoleCarousel : MonoBehaviour
{
    [SerializeField]
    private Transform[] trans;
    private Vector3[] pos;
    private float nRotateTime;
    private float nStandTime;
    private float _cntTime = 0;
    // Use this for initialization
    void Awake()
    {

        pos = new Vector3[trans.Length];
        for (int i = 0; i < trans.Length; i++)
        {
            pos[i] = trans[i].position;
        }
        nRotateTime = Singleton<GlobalManager>.instance.M_RotateTime;
        nStandTime = Singleton<GlobalManager>.instance.M_StayTime;
    }

    void OnEnable()
    {
        _cntTime = 0;
        for(int i = 0; i< pos.Length; i++)
        {
            trans[i].position = pos[i];
        }
        StartCoroutine("CarouselRotate");
    }

    void Update()
    {
    }

    IEnumerator CarouselRotate()
    {
        yield return new WaitForSeconds(nStandTime);
        while (true)
        {
            // Vector3.Lerp clamps its factor, so once _cntTime reaches nRotateTime each transform
            // sits exactly on its next slot. The array is then rotated right so that trans[i]
            // again matches pos[i]; with three items, for example, the last one moves into
            // trans[0] at pos[0].
            if (trans[0].position == pos[1])
            {
                Transform temp = trans[trans.Length - 1];
                for (int i = trans.Length - 1; i >= 0; i--)
                {
                    if (i == 0)
                    {
                        trans[0] = temp;
                    }
                    else
                    {
                        trans[i] = trans[i - 1];
                    }
                }
                _cntTime = 0;

                yield return new WaitForSeconds(nStandTime);
            }

            _cntTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < trans.Length; i++)
            {
                trans[i].position = Vector3.Lerp(pos[i], pos[(i + 1) % (pos.Length)], _cntTime/nRotateTime);
            }
        }
    }
}
