using UnityEngine;
using UnityEngine.UI;

public class TestSlowMoFeature : MonoBehaviour {
    public bool StarPowerEnabled;
    public Button B;

    public Touch t;

    public float starPowerAmount = 10;
    // Use this for initialization
	void Start () {
        if (B == null) {
            B = GetComponentInChildren<Button>();
        } 
	}

    /// <summary>
    /// Halves game speed until starPowerAmount runs out.
    /// </summary>
    public void enableStarPower() {
        Time.timeScale = 0.5f;
        StarPowerEnabled = true;
        B.interactable = false;
    }

	// Update is called once per frame
	void Update () {
	    if(StarPowerEnabled) {
            // Counted in unscaled time so the slowdown does not stretch it: 10 means ten real
            // seconds. When it runs out, speed is set to 2.0.
            starPowerAmount -= Time.unscaledDeltaTime;
            Debug.Log(starPowerAmount);
            if (starPowerAmount <= 0) {
                StarPowerEnabled = false;
                Time.timeScale = 2.0f;
            }
        }
	}
}
