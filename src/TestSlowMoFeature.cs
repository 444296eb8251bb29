using UnityEngine;
using UnityEngine.UI;

public class TestSlowMoFeature : MonoBehaviour {
    public bool StarPowerEnabled;
    public Button B;

    public Touch t;

    public float starPowerAmount = 10;
    float speedBeforeStarPower = 1f;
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
        speedBeforeStarPower = Time.timeScale;
        Time.timeScale = 0.5f;
        StarPowerEnabled = true;
        B.interactable = false;
    }

	// Update is called once per frame
	void Update () {
	    if(StarPowerEnabled) {
            // Counted in unscaled time so the slowdown does not stretch it: 10 means ten real
            // seconds. When it runs out, the speed from before is restored.
            starPowerAmount -= Time.unscaledDeltaTime;
            Debug.Log(starPowerAmount);
            if (starPowerAmount <= 0) {
                StarPowerEnabled = false;
                Time.timeScale = speedBeforeStarPower;
            }
        }
	}
}
