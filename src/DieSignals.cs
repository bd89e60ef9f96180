using System;
using UnityEngine;

// What a dying helicopter sets off.
[Serializable]
public class DieSignals
{
    public string _receiverName;

    private Transform _receiver;

    private int _sentCount;

    // Finds the receiver under the helicopter; a new life starts counting signals again.
    public void CheckReceiver(Transform helicopter)
    {
        _receiver = helicopter.FindChild(_receiverName);
        _sentCount = 0;
    }

    public void SendSignals(HelicopterAI sender)
    {
        _sentCount++;
        AircraftManager manager = AircraftManager.Instance;
        if (_sentCount == 1)
        {
            Spawner.Spawn(manager._explosionPrefab, _receiver.position, Quaternion.identity);
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenKillBig();
            }
        }
        else if (_sentCount == 2)
        {
            GameObject wreck = Spawner.Spawn(manager._wreckPrefab, _receiver.position, sender.transform.rotation);
            FragmentDie fragments = wreck.GetComponent<FragmentDie>();
            // A pooled wreck comes back with its fragments where they settled last time.
            foreach (Transform fragment in fragments._fragmentTRs)
            {
                fragment.localPosition = Vector3.zero;
            }
            fragments.SwitchOn(sender.transform.forward);
        }
    }
}
