/*
 * Shows a score popup for the "hu" or "fangpao" case that, once SetInfo fills it, rises steadily
 * and destroys itself four seconds after Start.
 */
using UnityEngine;

public class NotifyHuAnim : MonoBehaviour
{
    public GameObject huObject;
    public GameObject FangPaoObject;
    public GameObject HuScore;
    public GameObject FangPaoScore;
    float speed = 90;
    bool isAnim = false;

    float time = 0;

    /// <summary>
    /// Holds the last popup to wake.
    /// </summary>
    static NotifyHuAnim _instance;

    public static NotifyHuAnim Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization  
    void Start()
    {
        // HideSelf runs 4 seconds after Start whether or not SetInfo was called.
        Invoke("HideSelf", 4);
    }

    // Update is called once per frame
    void Update()
    {
        if (isAnim)
        {
            // time is reset after each use, so each frame moves by deltaTime times speed, 90 units
            // a second; at 60 fps that is about 1.5 per frame.
            time += Time.deltaTime;
            if (time > 0)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + time * speed, 0);
                time = 0;
            }
        }
    }

    public void SetInfo(int Score, string type, string hutype)
    {
        // "fangpao" only sets its label, leaving object visibility as it is; "zimo" shows the bare
        // score, other hutypes get a prefix. A type other than these two only starts the rise.
        if (type.Equals("fangpao"))
        {
            if (hutype.Equals("zimo"))
            {
                FangPaoScore.GetComponent<UILabel>().text = Score.ToString();
            }
            else
                FangPaoScore.GetComponent<UILabel>().text = "放炮 " + Score.ToString();
        }
        else if (type.Equals("hu"))
        {
            FangPaoObject.SetActive(false);
            huObject.SetActive(true);
            if (hutype.Equals("zimo"))
            {
                HuScore.GetComponent<UILabel>().text = "自摸 +" + Score.ToString();
            }
            else
                HuScore.GetComponent<UILabel>().text = "胡 +" + Score.ToString();
        }
        // The popup rises from here on.
        isAnim = true;
    }

    void HideSelf()
    {
        NGUITools.Destroy(this.gameObject);
    }
}
