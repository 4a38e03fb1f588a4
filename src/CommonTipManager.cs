/*
 * Drives a tip panel that shows a title, a problem, a solution and a button with custom text and
 * action. The exit button closes the panel through UIManage.HidePanel, which also destroys any
 * Mask(Clone) under the UI root.
 */
using UnityEngine;

public class CommonTipManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (btn_Exit != null)
        {
            UIEventListener.Get(btn_Exit).onClick = ExitEvent;
        }

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public GameObject btn_Exit;
    public GameObject btn_Sure;

    public UILabel Title;
    public UILabel Problem;
    public UILabel Solution;
    public UILabel btnName;

    void ExitEvent(GameObject btn)
    {
        UIManage.Instance.HidePanel(this.gameObject);
    }



    public void SetLableInfo(string title, string problem, string solution, string btnname, UIEventListener.VoidDelegate func)
    {
        Title.text = title;
        Problem.text = problem;
        Solution.text = solution;
        btnName.text = btnname;

        if (btn_Sure != null)
        {
            // Plain assignment replaces any earlier click handler, so only the latest func runs.
            UIEventListener.Get(btn_Sure).onClick = func;
        }
    }
}
