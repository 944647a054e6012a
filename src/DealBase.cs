using UnityEngine;

/// <summary>
/// Init does nothing and IsCurrentlyActive is false unless a subclass overrides them.
/// </summary>
public class DealBase : ScriptableObject {
    public virtual void Init()
    {
        
    }

    public virtual bool IsCurrentlyActive()
    {
        return false;
    }
}
