/*
 * Shows a signed number label that drifts upward and fades out, then deactivates itself. Emit
 * resets position, scale, alpha and timers so a pooled instance can be reused, and Update moves
 * and fades it each frame until its deadline passes.
 */
using UnityEngine;

public class AddedNumber : MonoBehaviour {
    private float colorTranspency = 1;

    private UILabel _label;
    private UILabel label
    {
        get
        {
            if(_label == null)
            {
                _label = GetComponent<UILabel>();
            }
            return _label;
        }
    }
    private float timeOfDeath;
    private float movePerFrame;
    public void Emit(int _number, float offsetY, float time, int depth)
    {
        transform.localScale = new Vector3(1.1f, 1.1f, 0.0f);
        transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        transform.localPosition = new Vector3(-0.0f, -80.0f + offsetY, 0.0f);
        label.color = new Color(label.color.r, label.color.g, label.color.b, 1);
        colorTranspency = 1;
        timeOfDeath = Time.time + time;
        label.depth = depth;
        // Non-negative values get a plus sign, so 5 shows "+5" and 0 shows "+0". Negative values
        // carry their own minus sign.
        label.text = (_number >= 0 ? "+" : string.Empty) + _number.ToString();

        // 1秒に72上に移動する計算を行い、1フレーム分に変換する
        movePerFrame = 72 / (Application.targetFrameRate * time );
    }

    void Update()
    {
        transform.localPosition = new Vector3(
            transform.localPosition.x,
            transform.localPosition.y + movePerFrame,
            0.0f
        );

        // Alpha stays at 1 until the last 0.25 seconds and then falls linearly: with 0.1 seconds
        // left it is 0.4, and it is clamped at 0.
        var remainingTime = timeOfDeath - Time.time;
        if (remainingTime < 0.25f)
        {
            colorTranspency =  remainingTime / 0.25f;
            colorTranspency = colorTranspency > 0.0f ? colorTranspency : 0.0f;
        }
            label.color = new Color(label.color.r, label.color.g, label.color.b, colorTranspency);

        if (Time.time > timeOfDeath)
        {
            gameObject.SetActive(false);
        }
    }
}
