/*
 * Snaps a horizontal ScrollRect so one child lands at the content origin, and highlights that
 * child. Start records each child's negated x as a snap target, disables inertia and moves to the
 * index saved in PlayerPrefs. DragEnd, MoveNext, MovePrevious and MoveTo pick a target and set
 * LerpH. Update then eases the content toward that target, and within 30 units UpdateIndex
 * announces any changed index. UpdateChildren runs every frame: it recomputes tarIndex as the
 * nearest target and scales and fades each child accordingly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

//It must be attached to a GameObject that has a ScrollRect
public class ScrollRectSnap : MonoBehaviour
{

    //the x position of every child
    private float[] points;
    public ScrollRect scroll;
    private bool LerpH = false;
    private float targetH;
    public int tarIndex = 0;
    /// <summary>
    /// When true, DragEnd keeps the index set by a button or MoveTo instead of snapping to the
    /// nearest point.
    /// </summary>
    private bool isMovingByButton = false;
    /// <summary>
    /// This starts at -1, so the first UpdateIndex always posts a notification.
    /// </summary>
    private int lastIndex = -1;

    //find the start x position of every child
    void Start()
    {
        scroll = this.gameObject.GetComponent<ScrollRect>();
        // With inertia off, released content stops in place and only the snap lerp moves it.
        scroll.inertia = false;
        //searching for all the children of the scroll content
        int len = scroll.content.childCount;
        points = new float[len];
        for (int i = 0; i < len; i++)
        {
            Transform transform = scroll.content.GetChild(i);
            points[i] = -transform.localPosition.x;
        }
        // points must be filled first, because MoveTo reads points[index] through DragEnd.
        MoveTo(PlayerPrefs.GetInt(RKLogicManager.USER_SELECTED_CHARACTER_INDEX, 0));
        hasInit = true;
    }

    bool hasInit = false;

    void OnEnable()
    {
        // OnEnable runs before Start on first enable, so hasInit skips it until points exist.
        // Later re-enables return the scroll to the saved index.
        if (hasInit)
        {
            MoveTo(PlayerPrefs.GetInt(RKLogicManager.USER_SELECTED_CHARACTER_INDEX, 0));
        }
    }

    void Update()
    {
        if (LerpH)
        {
            // Each frame covers 70 × elasticity × deltaTime of the remaining distance; elasticity
            // 0.1 at 0.016 s per frame covers about 11%.
            float x = Mathf.Lerp(scroll.content.transform.localPosition.x, targetH, 70 * scroll.elasticity * Time.deltaTime);
            Vector3 v = scroll.content.transform.localPosition;
            v.x = x;
            scroll.content.localPosition = v;

            // Lerping stops once the position is approximately equal to the target.
            if (Mathf.Approximately(scroll.content.transform.localPosition.x, targetH))
            {
                EndLerp();
            }

            // Within 30 units the index is reported, but UpdateIndex posts only when the index
            // changed.
            if (Mathf.Abs(scroll.content.transform.localPosition.x - targetH) < 30)
            {
                UpdateIndex();
            }
        }
        UpdateChildren();
    }

    public void SnapMoveToTarget()
    {
        float x = scroll.content.transform.localPosition.x;
        Vector3 v = scroll.content.transform.localPosition;
        v.x = x;
        scroll.content.localPosition = v;
    }

    public void EndLerp()
    {
        LerpH = false;
    }

    public void UpdateChildren()
    {
        // tarIndex follows whichever point is nearest the current position, so the highlight
        // changes during a drag.
        tarIndex = FindNearest(scroll.content.transform.localPosition.x, points);

        int len = scroll.content.childCount;
        for (int i = 0; i < len; i++)
        {

            Transform transform = scroll.content.GetChild(i);
            float tarScale = 0.7f;
            float tarAlpha = 0.2f;
            if (i == tarIndex)
            {
                tarScale = 1f;
                tarAlpha = 1;
            }

            float scaleVelocity = 0.3f;
            // Scale eases toward 1 for the nearest child and 0.7 for the others, and is set
            // exactly once within 0.03.
            if (!tarScale.FloatsNearValue(transform.localScale.x, 0.03f))
            {
                float x = Mathf.SmoothDamp(transform.localScale.x, tarScale, ref scaleVelocity, 0.1f);
                transform.localScale = new Vector3(x, x, 1f);
            }
            else
            {
                transform.localScale = new Vector3(tarScale, tarScale, 1f);
            }
            // Each child needs a tk2dSprite in its hierarchy. Its alpha eases toward 1 or 0.2 and
            // is capped at 1.
            tk2dSprite sprite = transform.GetComponentInChildren<tk2dSprite>();

            float alphaVelocity = 0.3f;
            Color col = sprite.color;
            col.a = Mathf.Min(1, Mathf.SmoothDamp(col.a, tarAlpha, ref alphaVelocity, 0.3f));
            sprite.color = col;
        }
    }

    public void DragEnd()
    {
        if (scroll.horizontal)
        {
            // A drag release snaps to the nearest point, while a button or MoveTo keeps its chosen
            // index.
            tarIndex = isMovingByButton ? tarIndex : FindNearest(scroll.content.transform.localPosition.x, points);
            targetH = points[tarIndex];
            LerpH = true;
        }
    }

    public void OnDrag()
    {
        // Starting a drag cancels any running snap and clears the button flag.
        LerpH = false;
        isMovingByButton = false;
    }

    int FindNearest(float f, float[] array)
    {
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Length; index++)
        {
            // Strict less-than keeps the first match on ties: f = 0 with points -100 and 100 gives
            // index 0. An empty array returns 0.
            if (Mathf.Abs(array[index] - f) < distance)
            {
                distance = Mathf.Abs(array[index] - f);
                output = index;
            }
        }

        return output;
    }

    public void MoveNext()
    {
        int childNum = scroll.content.childCount;
        // The index stays within 0 to childCount - 1, so at either end these methods do nothing.
        if (tarIndex + 1 < childNum)
        {
            tarIndex = tarIndex + 1;
            isMovingByButton = true;
            this.DragEnd();
        }
    }

    public void MovePrevious()
    {
        if (tarIndex - 1 > -1)
        {
            tarIndex = tarIndex - 1;
            isMovingByButton = true;
            this.DragEnd();
        }
    }

    public void UpdateIndex()
    {
        if (lastIndex != tarIndex)
        {
            lastIndex = tarIndex;
            Hashtable ht = new Hashtable();
            ht.Add("index", lastIndex);
            NotificationCenter.DefaultCenter.PostNotification(this, "REC_ScrollRectChangeToIndex", ht);
            // The index is posted both through NotificationCenter and through SendMessageUpwards,
            // so listeners on either path receive it.
            this.SendMessageUpwards("REC_ScrollRectChangeToIndex", lastIndex, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void MoveTo(int index)
    {
        // There is no range check here; index must be within 0 to childCount - 1 because DragEnd
        // reads points[index].
        this.tarIndex = index;
        isMovingByButton = true;
        this.DragEnd();
    }
}
