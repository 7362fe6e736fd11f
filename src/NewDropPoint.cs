using UnityEngine;

public class NewDropPoint : MonoBehaviour
{
    public static NewDropPoint instance;
    public DropTarget _toRb;

    void Awake()
    {
        // Each Awake overwrites it, so it holds the last one added.
        instance = this;
    }
}

// The delivery's target: what it pays on delivery.
public class DropTarget : MonoBehaviour
{
    public int _rewards;
}
