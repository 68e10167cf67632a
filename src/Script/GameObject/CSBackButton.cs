using UnityEngine;
using Garvevik;

public class CSBackButton : MonoBehaviour
{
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
        
    }
}
