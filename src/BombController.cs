using UnityEngine;

// A bomb in the level; Game.BlowUpObstacles damages the mutants around its position.
public class BombController : MonoBehaviour
{
}
