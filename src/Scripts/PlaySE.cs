/*
 * Plays the chosen sound effect on click, only while the Button on this object is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlaySE : MonoBehaviour ,IPointerClickHandler{

    public SEID se;

    public void Activate() { }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (this.GetComponent<Button>().interactable)
        {
            SoundPlayer.Instance.PlaySE((int)se);
        }
    }
}
