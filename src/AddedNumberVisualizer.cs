/*
 * Spawns floating number labels from a pool of the prefab and hands each instance its value,
 * vertical offset, lifetime and depth.
 */
using UnityEngine;

public class AddedNumberVisualizer : MonoBehaviour
{
    [SerializeField]
    private GameObject addedNumberPrefab;

    private Pool _addedNumberPool;
    private Pool addedNumberPool
    {
        get
        {
            if (_addedNumberPool == null)
            {
                _addedNumberPool = Pool.GetObjectPool(addedNumberPrefab);
                _addedNumberPool.prepareCount = 20;
            }
            return _addedNumberPool;
        }
    }

    public void Emit(int number, float offsetY, float time,int depth)
    {
        GameObject obj = addedNumberPool.GetInstance(transform);
        // GetInstance can return null, and then the emit is dropped without showing anything.
        if(obj == null)
        {
            return;
        }
        obj.GetComponent<AddedNumber>().Emit(number, offsetY, time, depth);
    }
}
