/*
 * Moves a floating charm label from where it was spawned toward a point 10 units above
 * Global.TargetPosition at 0.2 units per second, and destroys it after 2 seconds. SetInfo sets its
 * text from a prop id.
 */
using UnityEngine;

public class charmAnim : MonoBehaviour
{
    public GameObject charmSprite;
    private float speed = 0.2f;
    private Vector3 charmPosition = Vector3.zero;
    void Start()
    {
        // The target is captured once at Start, so later changes to Global.TargetPosition are not
        // followed.
        charmPosition = new Vector3(Global.TargetPosition.x,Global.TargetPosition.y+10,0);
        Invoke("destorySelf", 2f);
    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards never overshoots; at 0.2 units per second over a 2-second life, the label
        // moves at most 0.4 units.
        transform.position = Vector3.MoveTowards(transform.position, charmPosition, Time.deltaTime * speed);
    }

    public void SetInfo(int PropName)
    {
        // Ids 1001 and 1002 give +1 and +3, 1003 and 1004 give -1 and -3; any other id leaves the
        // label text unchanged.
        switch (PropName)
        {
            case 1001:
                charmSprite.GetComponent<UILabel>().text = "魅力值+1";
                break;
            case 1003:
                charmSprite.GetComponent<UILabel>().text = "魅力值-1";
                break;
            case 1004:
                charmSprite.GetComponent<UILabel>().text = "魅力值-3";
                break;
            case 1002:
                charmSprite.GetComponent<UILabel>().text = "魅力值+3";
                break;
        }
    }
    void destorySelf()
    {
        // The destroy runs only if some object named "charm(Clone)" exists, and that object need
        // not be this one.
        if (GameObject.Find("charm(Clone)") != null)
        {
            NGUITools.Destroy(gameObject);
        }
        
    }
}
