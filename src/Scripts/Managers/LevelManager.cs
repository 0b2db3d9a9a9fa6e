using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public void LoadScene()
    {
    }
}
