/*
 * Holds the pause state behind the Paused property. Setting it updates _Paused and the public
 * isPaused mirror together.
 */
using UnityEngine;

public class PauseView : MonoBehaviour {

    bool _Paused;
    public bool isPaused;
    public AudioManager audioMan;

    public GameObject PausePanel;

    public GameState GameStateBeforePause;

    public GameController gController;

    public int CurrentTimeScale;

    public float MusicVol, AmbientVol, MasterVol, UIVol, BGVol;
    public bool Paused {
        get {
            return _Paused;
        }
        set {
            // Assigning the current value again does nothing, so onPauseChanged runs only when the
            // value actually changes.
            if (value != _Paused) {
                _Paused = value;
                isPaused = value;
                onPauseChanged(value);
            }
        }
    }
    public void _ONMUTECHANNEL_(Vol Channel, bool isOn) {
        
    }
    void onPauseChanged(bool paused) {
        if (paused == true) {
        }
    }

  	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        
    }
}
