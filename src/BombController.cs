using UnityEngine;

/// <summary>
/// A bomb in the level; Game.BlowUpObstacles damages the mutants around its position.
/// </summary>
public class BombController : MonoBehaviour
{
}
