/*
 * Widens a loading bar by 2 each frame while its width is at most 300, so a width of 300 ends at
 * 302. It removes the Mask(Clone) object once Utility.Wait(10) fires.
 */
using UnityEngine;

public class LoadingPanelManager : MonoBehaviour {

	void Start () 
    {
        barwid = bar.GetComponent<UIWidget>();
	    StartCoroutine(Utility.Wait(10, OutTime));
	}
	
	void Update () 
    {
	    if (barwid.width <= 300)
	    {
	        barwid.width += 2;
	    }
	}

    public GameObject bar;
    private UIWidget barwid;

    private void OutTime()
    {
        NGUITools.Destroy(GameObject.Find("Mask(Clone)"));
    }
}
