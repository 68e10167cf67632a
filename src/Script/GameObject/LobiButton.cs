/*
 * Hides its GameObject as soon as it wakes, and hides it again before returning when
 * LobiManager.IsEnabled() is false.
 */
using UnityEngine;
using Garvevik;

public class LobiButton : MonoBehaviour
{

    void Start()
    {
    }

    void Awake()
    {
        // 非表示
        this.gameObject.SetActive(false);
        if (LobiManager.IsEnabled() == false)
        {
            this.gameObject.SetActive(false);
            return;
        }
    }

}
