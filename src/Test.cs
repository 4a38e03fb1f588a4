/*
 * Shows a small "Test" button; each click sends a synchronous HTTP GET, reads the whole reply as
 * UTF-8 and logs it, so that frame waits for the response.
 */
using UnityEngine;
using System.Net;
using System.Text;
using System.IO;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void Awake()
	{
	
	}
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		if (GUI.Button (new Rect (10, 10, 20, 20), "Test")) {
			string url="http://api.ip-lookup.example/webservice/ip.aspx";
			HttpWebRequest req=(HttpWebRequest)WebRequest.Create(url);
			using HttpWebResponse res=(HttpWebResponse)req.GetResponse();
			using StreamReader sr=new StreamReader(res.GetResponseStream(),Encoding.UTF8);
			string readToEnd=sr.ReadToEnd();
			sr.Close();
			Debug.Log("11111111111111:"+readToEnd);
		}
	}
}
