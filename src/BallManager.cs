/*
 * Spawns balls from a prefab at a spawn point, parents them to this object and keeps them in a
 * list. Init resets the list and the counter, SpawnFirstBall adds the first ball, and
 * SpawnNextBall adds more until four have been requested.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallManager : MonoBehaviour
{
    public Vector3 offset = new Vector3();
    public int BallsRequested = 0;

    public GameObject BallPrefab;

    public Transform BallSpawn;
    public List<GameObject> Balls;
    public bool isInit = false;

    public void Fire()
    {
        Debug.Log("test");
    }

    public void Init()
    {
        if (isInit)
            return;

        BallsRequested = 0;
        if (Balls == null)
        {
            Balls = new List<GameObject>();
        }
        else 
            Balls.Clear();

    }

    public void ReturnBall(GameObject ball)
    {
        ball.transform.position = BallSpawn.position;
    }

    /// <summary>
    /// Throws unless BallsRequested is 0, and does not increment it. It returns Balls[0], which is
    /// the new ball only when the list was empty, as it is after Init.
    /// </summary>
    public BallController SpawnFirstBall()
    {
        if (BallsRequested == 0)
        {
            GameObject ballObj = Instantiate(BallPrefab, BallSpawn.transform.position, BallSpawn.transform.rotation, this.transform);
            Balls.Add(ballObj);
        }
        else
        {
            throw new System.Exception();
        }

        return Balls[0].GetComponent<BallController>();
    }

    /// <summary>
    /// Counts requests, not balls: after four calls it logs and returns null, so callers must
    /// handle null.
    /// </summary>
    public BallController SpawnNextBall()
    {
        if (BallsRequested != 4)
        {
            BallsRequested++;
            GameObject ballObj = Instantiate(BallPrefab, BallSpawn.transform.position, BallSpawn.transform.rotation, this.transform);
            Balls.Add(ballObj);

            return ballObj.GetComponent<BallController>();
        }
        else
        {
            Debug.Log("Game Over");

        }

        return null;
    }

    internal void Reset()
    {
        return;
    }
}
