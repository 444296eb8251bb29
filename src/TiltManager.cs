/*
 * Each physics step sets 2D gravity to the gravity captured at Awake plus the Horizontal and
 * Vertical input axes scaled by their multipliers, and shows the result in a text label.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class TiltManager : MonoBehaviour
{
    public Vector2 px2d;
    public float newgravY, newgravX;
    
    public Text text;
    private float x, y;

    [SerializeField]
    [Range(0f, 13f)]
    public float mutiplierx;
    [SerializeField]
    [Range(0f, 13f)]
    public float mutipliery;

    public void Awake()
    {
        px2d = Physics2D.gravity;
        x = px2d.x;
        y = px2d.y;
    }
    public void OnDisable()
    {
        // On disable gravity goes back to the captured base.
        Physics2D.gravity = new Vector2(x, y);
    }
    public void GetAdjustedGravity()
    {
        
        // Example: base x 0, multiplier 5, axis 0.5 gives gravity x 2.5.
        newgravX = (mutiplierx * CrossPlatformInputManager.GetAxis("Horizontal")) + x;
        newgravY = (mutipliery * CrossPlatformInputManager.GetAxis("Vertical")) + y;

        px2d = new Vector2( newgravX, newgravY);
        Physics2D.gravity = px2d;
        text.text = px2d.ToString();
    }
    public void FixedUpdate()
    {
        GetAdjustedGravity();       
    }
}
