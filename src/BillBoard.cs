using System;
using UnityEngine;

// The billboard the car bursts through at the launch: raises OnCrash once when the player car
// passes it.
public class BillBoard : MonoBehaviour
{
    public event Action OnCrash;

    private bool _crashed;

    void Update()
    {
        if (_crashed || Game.Instance == null || Game.Instance.Player == null)
        {
            return;
        }
        if (Game.Instance.Player.transform.position.z >= transform.position.z)
        {
            _crashed = true;
            if (OnCrash != null)
            {
                OnCrash();
            }
        }
    }
}
