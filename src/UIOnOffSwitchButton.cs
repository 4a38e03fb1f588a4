/*
 * Toggles an NGUI on/off switch between two states, sliding the knob with a TweenPosition and
 * showing the matching background sprite and label text. A click flips the state, plays the tween
 * forward for off and in reverse for on, then runs the onClick delegates; OnTweenFinished updates
 * the visuals afterwards. ChangeState flips the state and updates everything at once without
 * running the delegates.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIOnOffSwitchButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public GameObject switchButton;
    public GameObject background;
    public GameObject font_label;

    private UIOnOffSwitchButtonState state;
    public UIOnOffSwitchButtonState State
    {
        get { return state ; }
    }

    public List<EventDelegate> onClick = new List<EventDelegate>();


    /// <summary>
    /// NGUI sends OnClick to the object whose collider was clicked. The state changes before the
    /// delegates run, so listeners read the new State.
    /// </summary>
    protected virtual void OnClick()
    {
        TweenPosition tween = switchButton.GetComponent<TweenPosition>();

        if (state == UIOnOffSwitchButtonState.ON)
        {
            tween.PlayForward();
            state = UIOnOffSwitchButtonState.OFF;

            Log.Debug("off");
        }
        else
        {
            tween.PlayReverse();
            state = UIOnOffSwitchButtonState.ON;
            Log.Debug("on");
        }


        EventDelegate.Execute(onClick);
    }

    public void OnTweenFinished()
    {
        // The visuals follow the current state, so they match whatever OnClick or ChangeState set
        // last.
        UISprite bgSprite = background.GetComponent<UISprite>();
        if (state == UIOnOffSwitchButtonState.ON)
        {
            bgSprite.spriteName = "sound_on";
            font_label.GetComponent<UILabel>().text = "开";
        } 
        else
        {
            bgSprite.spriteName = "sound_off";
            font_label.GetComponent<UILabel>().text = "关";
        }
    }

    public void ChangeState()
    {
        TweenPosition tween = switchButton.GetComponent<TweenPosition>();
        UISprite bgSprite = background.GetComponent<UISprite>();


        if (state == UIOnOffSwitchButtonState.ON)
        {
            UnityEngine.Debug.Log("切换到off");
            state = UIOnOffSwitchButtonState.OFF;
            tween.PlayForward();
            bgSprite.spriteName = "sound_off";
            font_label.GetComponent<UILabel>().text = "关";
        }
        else
        {
            UnityEngine.Debug.Log("切换到on");
            state = UIOnOffSwitchButtonState.ON;
            tween.PlayReverse();
            bgSprite.spriteName = "sound_on";
            font_label.GetComponent<UILabel>().text = "开";
        }
    }
}
