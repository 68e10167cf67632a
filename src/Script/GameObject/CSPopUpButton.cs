using UnityEngine;
using Garvevik;
public class CSPopUpButton : MonoBehaviour
{
    public GameObject CSPopUp;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Click()
    {
        
		CSPopUp.SetActive (true);
		CSPopUp.transform.SetAsLastSibling ();
    }
}
