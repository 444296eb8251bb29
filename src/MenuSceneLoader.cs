/*
 * Copies the menuUI reference into a private field once, on Awake.
 */
using UnityEngine;

public class MenuSceneLoader : MonoBehaviour
{
    public GameObject menuUI;

  

    private GameObject m_Go;
    void Awake()
    {
        if (m_Go == null)
        {
            m_Go = menuUI;
            
        }
    }
}
