/*
 * Moves a card to a target local position over 1.1 seconds with ease-in, then destroys it after a
 * delay; a playback message can destroy it earlier. Either way destruction is skipped while
 * UIManage.Instance.IsHaveGameObject() returns true.
 */
using UnityEngine;
using System.Collections;

public class userExchange3Card : MonoBehaviour, DFICommand
{
    public GameObject panel;
    Vector3 V3;

    private string[] m_Events = 
	{
	    "Show_PlayBack_Delete_Anima_Huan3"
	};

	// Use this for initialization   
    void Awake()
    {
        MessageEvent.Instance.RegMultiCmd(this, m_Events);
    }

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Events);
    }

    public void Execute(Message msg)
    {
        // Logs every received message name.
        Debug.Log("--" + msg.Name);
        switch (msg.Name)
        {
            case "Show_PlayBack_Delete_Anima_Huan3":
                DestroySelf();
                break;
        }
    }

    //接收中心位置
    public void GetTargetPo(Vector3 v3)
    {
        CardMove(v3);
    }
	
	//移动动画 v3 返回位置
    void CardMove(Vector3 TargetP)
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Add("time", 1.1f);
        hashTable.Add("islocal", true);
        hashTable.Add("position", TargetP);
        hashTable.Add("EaseType", iTween.EaseType.easeInCirc);
        // iTween calls AnimationEnd on this object with 2, so removal comes 3 seconds after the
        // move ends.
        hashTable.Add("oncomplete", "AnimationEnd");
        hashTable.Add("oncompleteparams", 2f);
        hashTable.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(gameObject, hashTable);

    }

    //动画结束  gameobject 销毁
    void AnimationEnd(float time)
    {
        // The passed delay is waited first, then one second more before the card is removed.
        StartCoroutine(Utility.Wait(time + 1, DestroySelf));
    }

    //销毁物体
    void DestroySelf()
    {

        if (!UIManage.Instance.IsHaveGameObject())
        {
            NGUITools.Destroy(this.gameObject);
        }
    }

    //设置动画初始位置
    public void SetPo(Vector3 v3)
    {
        // Only panel is moved here, not this object.
        panel.transform.localPosition = new Vector3(v3.x,v3.y,v3.z);
    }
}
