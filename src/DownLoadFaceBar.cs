/*
 * Progress bar whose width grows in fixed ticks driven by Update, with a percent label of width
 * over maxLength. SetLoad sets the mode and shows the panel. Mode 0 creeps up 5 per tick and stops
 * short of the end. Mode 1 grows 20 per tick, then resets, hides the panel and goes idle as mode
 * 2. Instance holds the first object that woke.
 */
using UnityEngine;

public class DownLoadFaceBar : MonoBehaviour {
   
     private static DownLoadFaceBar _instance;
    
    public GameObject Bar;
    public GameObject Panel;
    public GameObject Lable;
    private float mFrameTime;
    public int maxLength = 160;
    int loadMode = 2; // 0 表示加载 1 表示下载

    public static DownLoadFaceBar Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // Only the first instance to wake is kept; later ones still run, but Instance keeps
        // pointing at the first.
        if (_instance == null)
        {
            _instance = this;
        }
    }

     
	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
    public float deltaTime = 0.1f;
    void Update()
    {
        mFrameTime += Time.deltaTime;
        // Counts whole ticks and keeps the leftover time: with deltaTime 0.1 and 0.25 s
        // accumulated, frame is 2 and 0.05 s carries over. Several elapsed ticks still move the
        // bar only one step.
        int frame = (int)(mFrameTime / deltaTime);
        if (frame > 0)
        {
            // 减去使掉的时间
            mFrameTime -= frame * deltaTime;
            int BarWidth = Bar.GetComponent<UIWidget>().width;
            if (loadMode == 0)
            {
                // From 0 with maxLength 160, mode 0 climbs to 150 and stays there, so the label
                // stops at 150 * 100 / 160 = 93%.
                if (BarWidth < maxLength - 10)
                {
                    Bar.GetComponent<UIWidget>().width = BarWidth + 5;
                }
                Lable.GetComponent<UILabel>().text = (Bar.GetComponent<UIWidget>().width *100 / maxLength).ToString() + "%";
            }
            else if (loadMode == 1)
            {
                // From 0 with maxLength 160, mode 1 goes 20, 40 … 140 (87%). The next tick fails
                // the test, resets the width to 0 and hides the panel.
                if (BarWidth < maxLength - 20)
                {
                    Bar.GetComponent<UIWidget>().width = BarWidth + 20;
                }
                else
                {
                    Bar.GetComponent<UIWidget>().width = 0;
                    Panel.SetActive(false);
                    loadMode = 2;
                }
                Lable.GetComponent<UILabel>().text = (Bar.GetComponent<UIWidget>().width * 100 / maxLength).ToString() + "%";
            }
        }
    }

    public void SetLoad(int load)
    {
        loadMode = load;
        Panel.SetActive(true);
    }

	
}
