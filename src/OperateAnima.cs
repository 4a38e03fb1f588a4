/*
 * Shows, hides and slides a row of sprites over a background. Start precomputes an x offset for
 * each sprite. While Ismove is set, each Update starts one short coroutine per sprite that moves
 * it a single step toward its target x. Revert puts every sprite back at startX.
 */
using UnityEngine;
using System.Collections;

public class OperateAnima : MonoBehaviour
{
    public GameObject[] sprite;
    public GameObject BG;
    public float moveWidth;
    public float len;
    public float startX;
    private float[] w;
    private bool Ismove;

    void Start()
    {
        // Sprite i targets startX - len * i, so len 40 and startX 0 give targets 0, -40 and -80.
        w = new float[sprite.Length];
        for (int i = 0; i < sprite.Length; i++)
        {
            w[i] = len * i;
        }
    }

    void Update()
    {
        if (Ismove)
        {
            StartMove();
        }
    }

    void OnGUI()
    {
    }

    public void IStart()
    {
        // In GS_AREADY_HU nothing is shown.
        if (GameManager.Instance.GetGameStatu() == Global.GS_AREADY_HU)
        {
        }
        else
        {
            for (int i = 0; i < sprite.Length; i++)
            {
                sprite[i].SetActive(true);
            }
            BG.SetActive(true);
        }
    }

    public void ISetBgActice(bool v)
    {
        BG.SetActive(v);
    }
    /// <summary>
    /// 停止动作
    /// </summary>
    public void IStop()
    {
        for (int i = 0; i < sprite.Length; i++)
        {
            sprite[i].SetActive(false);
        }
        BG.SetActive(false);
    }


    /// <summary>
    /// 开始移动
    /// </summary>
    private void StartMove()
    {
        for (int i = 0; i < sprite.Length; i++)
        {
            StartCoroutine(MoveToPosition(sprite[i], startX - w[i], i));
        }
    }
    /// <summary>
    /// 恢复原来的位置
    /// </summary>
    public void Revert()
    {
        for (int i = 0; i < sprite.Length; i++)
        {
            sprite[i].transform.localPosition = new Vector3(startX, sprite[i].transform.localPosition.y, 0);
        }
    }
    /// <summary>
    /// 移动的协程
    /// </summary>
    /// <param name="obj">移动的游戏物件</param>
    /// <param name="tarx">目标x坐标</param>
    /// <param name="num">物件序号</param>
    /// <returns></returns>
    private IEnumerator MoveToPosition(GameObject obj, float tarx, int num)
    {
        // Moves at most moveWidth * Time.deltaTime along x, then ends after one yield, so motion
        // continues only because Update starts a new coroutine each frame. z is forced to 0.
        if (obj.transform.localPosition != new Vector3(tarx, obj.transform.localPosition.y, 0))
        {
            obj.transform.localPosition = Vector3.MoveTowards(obj.transform.localPosition, new Vector3(tarx, obj.transform.localPosition.y, 0), moveWidth * Time.deltaTime);
        }
        yield return 0;
    }
}
