/*
 * Shows progress on the attached Slider as nowFrame divided by maxFrame plus 200.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderControll : MonoBehaviour
{
    private int maxFrame;
    private int nowFrame;
    private Slider _slider;
    void Start()
    {
        _slider = this.gameObject.GetComponent<Slider>();
    }

    void Update()
    {
        // The float cast keeps this from being integer division. For example, maxFrame 1000 and
        // nowFrame 600 give 600 / 1200 = 0.5.
        float x = nowFrame / ((float)maxFrame + 200);
        _slider.value = x;
    }

    //ゲッタ、セッタ
    public int GetMaxFrame() { return this.maxFrame; }
    public void SetMaxFrame(int frame) { maxFrame = frame; }

    public int GetnowFrame() { return this.nowFrame; }
    public void SetNowFrame(int frame) { nowFrame = frame; }

}
