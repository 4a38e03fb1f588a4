/*
 * Shows one chat message in a label and destroys its own game object three seconds after Start.
 * The instance that woke last is kept in a static field for lookup.
 */
using UnityEngine;

public class ChatBubbleManager : MonoBehaviour {
    [SerializeField]
    private int m_Chair;
    [SerializeField]
    private UILabel m_Label;
    private static ChatBubbleManager _instance;
    public static ChatBubbleManager Instance { get { return _instance; } }
	// Use this for initialization
	void Awake () {
        _instance = this;
	}

    void Start()
    {
        Invoke("Hide",3f);
    }

	// Update is called once per frame
	void Update () {

	}

    public void SetInfo(string info){
        m_Label.text = info;
    }

    private void Hide(){
        NGUITools.Destroy(gameObject);
    }
}
