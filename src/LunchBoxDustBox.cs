/*
 * Slides the dust box between two heights. While the manager reports a drag, moveScale rises
 * toward 1, otherwise it falls toward 0, and the box's height is interpolated from it.
 */
using UnityEngine;

public class LunchBoxDustBox : MonoBehaviour
{
    private LunchBoxManager mLunchBoxManager;
    private UISprite mSprite;
    [SerializeField]
    public Vector3 dustUpPosY;
    [SerializeField]
    public Vector3 dustDownPosY;
    [SerializeField]
    private float moveSpeed = 1.0f;
    public float moveScale;

    private LunchBoxManager lunchBoxManager
    {
        get
        {
            if (mLunchBoxManager == null)
            {
                mLunchBoxManager = GameObject.Find("LunchBoxManager").GetComponent<LunchBoxManager>();
            }
            return mLunchBoxManager;
        }
    }
    private UISprite sprite
    {
        get
        {
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
            }
            return mSprite;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (lunchBoxManager.isMoving)
        {
            // With moveSpeed 1 a full slide takes one second, and at speed 2 it takes half a
            // second.
            moveScale += Time.deltaTime * moveSpeed;
        }
        else
        {
            moveScale -= Time.deltaTime * moveSpeed;
        }
        moveScale = Mathf.Clamp(moveScale, 0f, 1f);

        // Only the y of each vector is used, and x and z are set to 0. moveScale 0 puts the box at
        // dustUpPosY.y and 1 puts it at dustDownPosY.y.
        transform.localPosition = new Vector3(0,Mathf.Lerp(dustUpPosY.y, dustDownPosY.y, moveScale));
    }
}
