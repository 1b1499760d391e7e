using UnityEngine;

// The way through the level, as points the player is led along.
public class sdLevelGuide : MonoBehaviour
{
    public GameObject[] guidePoint;
}
