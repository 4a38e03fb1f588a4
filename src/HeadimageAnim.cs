/*
 * Slides this head image to lbPoc's local position over 0.7 seconds whenever the Show_Anima_Head
 * message arrives; registration in Awake is undone in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class HeadimageAnim : MonoBehaviour ,DFICommand
{
    public GameObject lbPoc;
    [SerializeField]
    private Vector3 StrVec;
    [SerializeField]
    private Vector3 EndVec;

    private string[] m_Messages = 
    {
        "Show_Anima_Head"
    };

	// Use this for initialization
	void Awake()
    {
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
	}

    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case "Show_Anima_Head":
                MoveToEndPoc(); 
                break; 
        }
    }
	
	void Start () 
    {
	}
    void Update()
    {

    }

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    void MoveToStartPoc()
    {
        // Puts the image back at the serialized StrVec.
        transform.localPosition = StrVec; 
    }

    void MoveToEndPoc()
    {
        // iTween treats this as a local position because of islocal.
        Vector3 V3 = lbPoc.transform.localPosition;

        Hashtable hashTable = new Hashtable();
        hashTable.Add("time", 0.7f);
        hashTable.Add("position", V3); 
        hashTable.Add("islocal", true);
        hashTable.Add("EaseType", iTween.EaseType.linear);

        iTween.MoveTo(gameObject, hashTable);
    }
}
