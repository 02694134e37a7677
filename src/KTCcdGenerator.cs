/*
 * Spawns prefab instances on one of two horizontal lanes and slides them sideways each frame until
 * they pass beyond the play area, where they are destroyed. Start places one inside the area at
 * once, and Update then tries one spawn at the matching edge every genTime seconds. The ccds list
 * holds every live instance. It is both the set that Update moves and the set LetGenerateOne
 * checks, so a new one is added only while one side of y = 0 is empty.
 */
using UnityEngine;
using System.Collections.Generic;
public class KTCcdGenerator : MonoBehaviour
{
    public Transform[] ccdPrefabs;
    public bool isShark;
    public float genTime = 8f;
    /// <summary>
    /// Start overwrites this with genTime, so the first timed spawn comes genTime seconds after the
    /// in-bounds one.
    /// </summary>
    private float timeCountingToGen = 2;
    private List<Transform> ccds = new List<Transform>();
    public float upperY = 7.61f;
    public float bottomY = -6.0f;
    /// <summary>
    /// Horizontal edges of the play area; spawning and removal both use these with a 2-unit margin.
    /// </summary>
    private float bsXLeft = -9.49f;
    private float bsXRight = 12.86f;
    
   

    // Use this for initialization
    void Start()
    {
        timeCountingToGen = genTime;
        LetGenerateOne(true);
      
    }

    // Update is called once per frame
    void Update()
    {
        // Resets to the full genTime rather than carrying the overshoot, so spawns drift slightly
        // later than an exact period.
        timeCountingToGen -= Time.deltaTime;
        if (timeCountingToGen < 0)
        {
            timeCountingToGen = genTime;
            LetGenerateOne(false);
        }
        // Finished instances are collected here and removed after the loop, because removing from
        // ccds while indexing through it would skip entries.
        List<Transform> toremove = new List<Transform>();
        for (int i = 0; i < ccds.Count; i++)
        {
            Transform c = ccds[i];
            // Each prefab must carry a KTCCd component, whose speedPerSec and directionToRight
            // drive the move below.
            KTCCd cc= c.GetComponent<KTCCd>();
            Vector3 p = c.position;
            if (cc.directionToRight)
            {
                p.x += cc.speedPerSec * Time.deltaTime;
            }
            else
            {
                p.x -= cc.speedPerSec * Time.deltaTime;
            }
            cc.transform.position = p;
            // A left mover is removed once x is below bsXLeft - 2 (-11.49); a right mover once x
            // is above bsXRight + 2 (14.86).
            if (p.x < bsXLeft - 2f && !cc.directionToRight)
                toremove.Add(c);
            if (p.x > bsXRight + 2f && cc.directionToRight)
                toremove.Add(c);
        }
        for (int i = 0; i < toremove.Count; i++)
        {
            Transform t = toremove[i];
            ccds.Remove(t);
            Destroy(t.gameObject);
        }


    }
    /// <summary>
    /// With inBounds true the instance appears at a random x inside the area; otherwise it starts
    /// just off the edge it moves away from.
    /// </summary>
    private void LetGenerateOne(bool inBounds)
    {
        //only if the two px happens
        bool upPx = false;
        bool downPx = false;
        for (int i = 0; i < ccds.Count; i++)
        {
            Transform c = ccds[i];
            // The flag names are inverted against their tests: downPx means something sits above y
            // = 0, and upPx means something sits below it.
            if (c.position.y > 0f)
                downPx = true;
            if (c.position.y < 0f)
                upPx = true;
        }
        if (downPx && upPx)
            return;
        Transform ccd = Instantiate(ccdPrefabs[Random.Range(0, ccdPrefabs.Length)]) as Transform;
        ccd.parent = transform;
        KTCCd cc = ccd.GetComponent<KTCCd>();
        // The random lane only holds when ccds is empty. An occupied upper lane forces bottomY,
        // and an occupied lower lane forces upperY.
        float upperOrBottom = upperY;
        if (Random.Range(0, 2) == 1)
            upperOrBottom = bottomY;
        if (downPx)
            upperOrBottom = bottomY;
        if (upPx)
            upperOrBottom = upperY;
        Vector3 pos = new Vector3(0, upperOrBottom, 0);
        cc.directionToRight = Random.Range(0, 2) == 1 ? false : true;
        if (inBounds)
        {
            // With the defaults this picks x in roughly -7.49 to 10.86, keeping 2 units clear of
            // each edge.
            pos.x = Random.Range(bsXLeft + 2f, bsXRight - 2f);
        }
        else
        {
            if (cc.directionToRight)//left tp right
            {
                // -11.49 sits exactly on the removal threshold for left movers, so a right mover
                // is not removed on its first frame.
                pos.x = bsXLeft - 2f;
            }
            else
            {
                pos.x = bsXRight + 2f;
            }
        }
        ccd.position = pos;
        // play Anim turn
        if (isShark && cc.directionToRight==false)
        {
            tk2dSpriteAnimator anim = ccd.GetComponentInChildren<tk2dSpriteAnimator>();
            anim.Stop();
            anim.Play("sharkToL");
        }
        else if (isShark && cc.directionToRight == true)
        {
            tk2dSpriteAnimator anim = ccd.GetComponentInChildren<tk2dSpriteAnimator>();
            anim.Stop();
            anim.Play("shakrToR");
        }
        else
        {
            if (cc.directionToRight == false)
            {
                ccd.localScale = new Vector3(-1, 1, 1);
            }
        }
        ccds.Add(ccd);
    }
}
