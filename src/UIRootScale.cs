/*
 * Keeps the attached UIRoot in fixed-size scaling and, each frame (also in the editor), sets a
 * virtual height that fits the manualWidth by manualHeight design area onto the screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour {
    private UIRoot uiRoot_;

    public int manualWidth = 1280;
    public int manualHeight = 720;
    #region member define
    /// <summary>
    /// 界面放大倍数
    /// </summary>
    public float ratio
    {
        get
        {
            if (!uiRoot_)
            {
                return 1f;
            }
            // Screen pixels per virtual unit, using the height that Update writes into the UIRoot.
            return (float)Screen.height / uiRoot_.manualHeight;
        }
    }
    #endregion

    /// <summary>
    /// 做一些准备工作
    /// </summary>
    void Awake()
    {
        uiRoot_ = GetComponent<UIRoot>();
   
    }
    /// <summary>
    /// 过滤一些可调项
    /// </summary>
    void Update()
    {
        if (!uiRoot_ || manualWidth <= 0 || manualHeight <= 0)
            return;
        int height = manualHeight;
        // Above 1 the screen is narrower than the design: 1024x768 against 1280x720 gives 1.333,
        // so the height becomes 960 to keep the full width visible.
        float ratio = (Screen.height * manualWidth) / (float)(Screen.width * manualHeight);
        if (ratio > 1)
        {
            height = (int)(height * ratio);
        }
        if (uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
        {
            uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
        }
        if (uiRoot_.manualHeight != height)
        {
            uiRoot_.manualHeight = height;
        }
        // Widening these limits stops them from clamping the chosen height.
        if (uiRoot_.minimumHeight > 1)
        {
            uiRoot_.minimumHeight = 1;
        }
        if (uiRoot_.maximumHeight < int.MaxValue)
        {
            uiRoot_.maximumHeight = int.MaxValue;
        }
    }
}
