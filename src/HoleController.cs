/*
 * Pulls a ball into the hole with a child PointEffector2D and its GravityCollider until BallLanded
 * turns both off and shows BallClone. Reset, run on Awake and at game over, turns them back on and
 * hides the clone.
 */
using UnityEngine;

public class HoleController : MonoBehaviour
{

    [SerializeField]
    public GameObject BallClone;
    [SerializeField]
    public Collider2D GravityCollider;
    [HideInInspector]
    public PointEffector2D GravityManipulator;
    public int HoleNumber;


    public void Awake()
    {
        GravityManipulator = GetComponentInChildren<PointEffector2D>();


        Reset();
    }

    public void Reset()
    {
        GravityCollider.enabled = true;
        GravityManipulator.enabled = true;
        
        BallClone.SetActive(false);
    }

    public void BallLanded()
    {
        GravityManipulator.enabled = false;
        GravityCollider.enabled = false;
        BallClone.SetActive(true);
    }
}
