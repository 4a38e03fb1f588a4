/*
 * Shows a settlement line whose text depends on the type: 查大叫 for CHATYPE.DAJIAO and 查花猪 for
 * CHATYPE.HUAZHU, each followed by the score. Any other type leaves the label unchanged. As in
 * GameEndAddScore, Update moves the object upward at 90 units a second while isAnim is true.
 */
using UnityEngine;

public class GameEndSubScore : MonoBehaviour {


    private static GameEndSubScore _instance;
    public static GameEndSubScore Instance { get { return _instance; } }
    public GameObject lb_Score;
    public GameObject lb_Kind;
    private bool isAnim = false;  //动画是否执行
    private float time = 0;    // 每帧累计时间
    private float speed = 90; //每秒移动的速度

    // Use this for initialization
	void Awake () {
        _instance = this;
	}

    void Start()
    {
       
    }

// Update is called once per frame
    void Update () {
        //每帧执行动画
        if (isAnim)
        {
            time += Time.deltaTime;
            if (time > 0)
            {
                // time is reset after each move, so each frame's step is that frame's deltaTime
                // times speed.
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + time * speed, 0);
                time = 0;
            }
        }
	}


    public void SetInfo(long Score,int type){
        if (type == (int)CHATYPE.DAJIAO)
        {
            lb_Score.GetComponent<UILabel>().text = "查大叫" + Score.ToString();
        }
        else if (type == (int)CHATYPE.HUAZHU)
        {
            lb_Score.GetComponent<UILabel>().text = "查花猪" + Score.ToString();
        }

    }


    private void HideSelf(){
        NGUITools.Destroy(gameObject);
    }
}
