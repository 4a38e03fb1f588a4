using UnityEngine;

public class GameChatBtn : MonoBehaviour {

    [SerializeField]
    private GameObject ChatPanel;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(gameObject).onClick = (go) =>
        {
            // Toggles the panel on each click rather than only opening it.
            ChatPanel.SetActive(!ChatPanel.activeSelf);
        };
	}

    // Update is called once per frame
    void Update () {
	
	}
}
