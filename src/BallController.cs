using UnityEngine;

/// <summary>
/// On every chain ball and every shot: its colour id (0, 1, 2, or 100 for the rainbow ball), its
/// colour, where it stands on the road, and which power-up it carries.
/// </summary>
public class BallController : MonoBehaviour
{
    public int id;
    public Color color;
    public int trackIndex;
    public bool isWithBomb;
    public bool isWithTime;
}
