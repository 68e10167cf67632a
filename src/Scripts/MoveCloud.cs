/*
 * Scrolls the element right 20 units per second, wrapping from x 1884 back to -1884.
 */
using UnityEngine;

public class MoveCloud : MonoBehaviour
{

    public RectTransform rect;
   void Update(){
       rect.anchoredPosition3D += Vector3.right * Time.deltaTime *20;
        if (rect.anchoredPosition3D.x >= 1884f)
            rect.anchoredPosition3D = new Vector3(-1884f, 0, 0);
    }
}
