/*
 * Holds three labels for one row, and SetInfo copies detile, time and pay into them as given.
 */
using UnityEngine;

public class HostItem : MonoBehaviour {

    public UILabel lb_Detile;
    public UILabel lb_Time;
    public UILabel lb_Pay;

    public void SetInfo(string detile, string time, string pay)
    {
        lb_Detile.text = detile;
        lb_Time.text = time;
        lb_Pay.text = pay;
    }
}
