/*
 * A label that shows a score change as a positive number with a + prefix and can drift upward.
 * While isAnim is true, Update moves the object up by elapsed time times speed, which is 90 units
 * a second. isAnim starts false.
 */
using UnityEngine;

public class GameEndAddScore : MonoBehaviour {


    private static GameEndAddScore _instance;
    public static GameEndAddScore Instance { get { return _instance; } }

    public UILabel lb_AddScore;
    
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


    public void SetScore(long AddScore){
        // Negative scores are flipped, so -30 shows as +30.
        if (AddScore < 0)
            AddScore = AddScore * -1;
        lb_AddScore.text = "+" + AddScore.ToString();
    }

    private void HideSelf(){
        NGUITools.Destroy(gameObject);
    }
}
