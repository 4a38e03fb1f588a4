/*
 * Bootstraps the game. Start runs Device and enters the add-script state, and Update's small state
 * machine then adds a SocketManage component once if it is absent before settling in the stop
 * state, where it idles.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	public const int STATE_STOP = 0;
	public const int STATE_ADD_SCRIPT = 1;
	public const int STATE_CHECK_VERSION = 2;
	// 初始化界面
	public const int STATE_INIT_UI = 3;

	int state = STATE_STOP;
	int frame = 0;
	
	// Use this for initialization
	void Start () 
	{
        Device.Run();
        GotoState(STATE_ADD_SCRIPT);
	}
	
	// Update is called once per frame
	void Update () 
	{
		frame ++;
		switch(state)
		{
		case STATE_ADD_SCRIPT:
			//初始化脚本
			Log.Debug("STATE_ADD_SCRIPT");
			if(this.gameObject.GetComponent<SocketManage>() == null)
			{
				gameObject.AddComponent<SocketManage>();
			}
			GotoState(STATE_STOP);
			break;
		case STATE_CHECK_VERSION:
			Log.Debug("STATE_CHECK_VERSION");
			GotoState(STATE_STOP);
			break;
		case STATE_STOP:

			break;
		}
	}
	
	private void GotoState(int state)
	{
		// frame counts the frames spent in the current state and restarts at zero on every
		// transition.
		frame = 0;
		this.state = state;
	}
    private void OnApplicationPause()
    {
    }
    private void OnApplicationFocus()
    {
    }
}
