using UnityEngine;

// Destroys its GameObject once it has lived lifeTime seconds.
public class AutoDestoryObject : MonoBehaviour
{
    public float lifeTime = 2f;

    private float _age;

    void Update()
    {
        _age += Time.deltaTime;
        if (_age >= lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
