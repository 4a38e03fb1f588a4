/*
 * Destroys its own GameObject Time seconds after Start, through a Utility.Wait coroutine that
 * calls OutTime. OnDestroy stops the coroutine if the object goes away first.
 */
using UnityEngine;

public class TimeOutDestroy : MonoBehaviour
{

    private Coroutine cor;
    public float Time;
    void Start ()
    {
        cor = StartCoroutine(Utility.Wait(Time, OutTime));
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    void OutTime()
    {
        if(cor != null)
        {
           StopCoroutine(cor);
        }
        if(this.gameObject != null)
        {
            NGUITools.Destroy(this.gameObject);
        }
    }

    void OnDestroy()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }
    }
}
