/*
 * Rolls a dice sprite: while stop is false each frame shows the next face and moves it around a
 * circle of radius R. SetInfo freezes it on dice_point and passes HideSelf to Utility.Wait with 1.
 */
using UnityEngine;

public class SaiZiAnima : MonoBehaviour
{
    public GameObject Saizi1;
    float y = 30;
    public float R;
    public float speed;
    int contral = 1;
    int sprCount = 1;
    float x;
    public int point = 1;

    bool stop = false;

    public static SaiZiAnima _instance;

    public static SaiZiAnima Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // Only the first instance is kept.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void Start()
    {

    }

    void OnGUI()
    {

    }


    void Update()
    {
        if (!stop)
        {
            // Faces run dice_1 to dice_5, then one frame resets without a change, so dice_6 never
            // shows while rolling.
            if (sprCount <= 5)
            {
                Saizi1.GetComponent<UISprite>().spriteName = "dice_" + sprCount;
                sprCount++;
            }
            else
            {
                sprCount = 1;
            }

            // x swings between -R and R; y takes the sign of contral, so the sprite traces the top
            // half moving right and the bottom half moving left. Example: R 20, x 0 gives y 20 or
            // -20.
            if (x >= R)
            {
                contral = -1;
            }

            if (x <= -R)
            {
                contral = 1;
            }

            x += contral * speed * Time.deltaTime;
            y = contral * Mathf.Sqrt(MathResurt());

            // Points 31 or more from the centre on either axis are skipped, leaving the sprite
            // where it was.
            if (x < 31 && y < 31 && y > -31 && x > -31)
            {
                Saizi1.transform.localPosition = new Vector3(x, y, 0);
            }
        }
        else
        {
            Saizi1.GetComponent<UISprite>().spriteName = "dice_" + point;
        }
        
    }

    float MathResurt()
    {

        // The last step can push x past R; returning 0 then avoids the square root of a negative
        // number.
        if ((R * R - x * x) >= 0)
        {
            return R * R - x * x;
        }
        return 0;
    }

    public void SetInfo()
    {
        stop = true;
        StartCoroutine(Utility.Wait(1, HideSelf));
    }

	public void HideSelf()
    {
        NGUITools.Destroy(this.gameObject);
    }

    public void SetPoint()
    {
        transform.localPosition = new Vector3(0, 50, 0);
    }
}
