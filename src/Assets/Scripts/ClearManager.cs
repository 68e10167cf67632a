/*
 * A MonoBehaviour component that declares one private RectTransform field and no behaviour.
 */
using UnityEngine;

public class ClearManager : MonoBehaviour
{
    RectTransform rectTransform;

}
