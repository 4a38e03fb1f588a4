/*
 * Bobs parent up and down around its starting height while this tip is placed beside a card for
 * one of four seats.
 */
using UnityEngine;

public class OutCardTipAnim : MonoBehaviour 
{
    static OutCardTipAnim _instance;

    public static OutCardTipAnim Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject parent; 
    public float speed; 
    public float length; 

    private float count;
    private int contral = 1; 

    void Awake()
    {
        _instance = this;
    }

    void Start() 
    { 

    }

    void Update()
    {
        // count tracks the offset from the start, so with length 10 the parent rises just past
        // +10, turns, and falls just past -10 before turning again.
        if (count > length)
        {
            contral = -1;
        }

        if (count < -length)
        {
            contral = 1;
        }

        float Y = (parent.transform.localPosition.y + contral * speed * Time.deltaTime);
        parent.gameObject.transform.localPosition = new Vector3(parent.transform.localPosition.x, Y, parent.transform.localPosition.z);
        count += contral * speed * Time.deltaTime;
    }

    public void SetPoint(float x, float y, int player)
    {
        // Seats 0 and 2 both shift down by 0.07 world units, seat 1 left and seat 3 right; any
        // other value is placed unshifted, always at z 0.
        if (player == 0)
        {
            y -= 0.07f;
        }
        else if (player == 1)
        {
            x -= 0.07f;
        }
        else if (player == 2)
        {
            y -= 0.07f;
        }
        else if (player == 3)
        {
            x += 0.07f;
        }

        transform.position = new Vector3(x, y, 0);
    }
}
