/*
 * Shows a login-reward popup. setInfo activates one of the inspector-assigned reward objects by
 * prop id and writes the amount label. When Kind is nonzero, Update spins AnimSpriteName every
 * frame. Start schedules HideObject two seconds after the popup starts, and Awake publishes the
 * latest instance through a static property.
 */
using UnityEngine;

public class LoginRewardAnim : MonoBehaviour
{
    public GameObject AnimSpriteName;
    public UILabel PropCount;
    public GameObject ThumbAnim;
    public GameObject RoseAnim;
    public GameObject ShooseAnim;
    public GameObject BombAnim;
    public GameObject LabaAnim;
    public GameObject CoinSprite;
    public GameObject CoinSprite6000;


    /// <summary>
    /// False until setInfo receives a nonzero Kind; nothing here resets it.
    /// </summary>
    private bool isAnim;
    public static LoginRewardAnim Instance
    {
        get { return _instance; }
    }
    static LoginRewardAnim _instance;
    void Awake()
    {
        // Each new instance overwrites the static, so Instance points at the most recently
        // awakened popup.
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // The two-second timer starts at Start whether or not setInfo was called.
        Invoke("HideObject", 2f);
    }

    // Update is called once per frame    
    void Update()
    {
        if (isAnim == false)
        {
            return;
        }
        AnimSpriteName.GetComponent<UISprite>().spriteName = "sunshine";
        // Turns 250 degrees per second around local z; at 30 fps that is about 8.3 degrees per
        // frame.
        AnimSpriteName.transform.Rotate(0, 0, 250 * Time.deltaTime, Space.Self);
    }

    /// <summary>
    /// Ids 1001–1005 show propCount as given, while 3000 and 6000 multiply it, e.g. id 3000 with
    /// propCount 2 shows "+6000". An unknown id changes no object or label, though Kind can still
    /// start the spin.
    /// </summary>
    public void setInfo(int PropID, int propCount, int Kind)
    {
        if (Kind != 0)
        {
            isAnim = true;
        }
        switch (PropID)
        {
            case 1001:
                PropCount.text = "+" + propCount;
                RoseAnim.SetActive(true);
                RoseAnim.GetComponent<UISprite>().spriteName = "newRewardRose";
                break;
            case 1002:
                PropCount.text = "+" + propCount;
                ThumbAnim.SetActive(true);
                ThumbAnim.GetComponent<UISprite>().spriteName = "newRewardThumb";
                break;
            case 1003:
                PropCount.text = "+" + propCount;
                ShooseAnim.SetActive(true);
                ShooseAnim.GetComponent<UISprite>().spriteName = "newRewardShoose";
                break;
            case 1004:
                PropCount.text = "+" + propCount;
                BombAnim.SetActive(true);
                BombAnim.GetComponent<UISprite>().spriteName = "newRewardBomb";
                break;
            case 1005:
                PropCount.text = "+" + propCount;
                LabaAnim.SetActive(true);
                LabaAnim.GetComponent<UISprite>().spriteName = "newRewardLaBa";
                break;
            case 3000:
                CoinSprite.SetActive(true);
                CoinSprite.GetComponent<UISprite>().spriteName = "newRewardCoin";
                PropCount.text = "+" + (3000 * propCount).ToString();
                break;
            case 6000:
                CoinSprite6000.SetActive(true);
                CoinSprite6000.GetComponent<UISprite>().spriteName = "newReward";
                PropCount.text = "+" + (6000 * propCount).ToString();
                break;
            default:
                break;
        }
    }

    private void HideObject()
    {
        // Runs once through the Invoke in Start.
        UIManage.Instance.HidePanel(this.gameObject);
    }
}
