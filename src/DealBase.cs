using UnityEngine;

/// <summary>
/// Init and Restore do nothing and IsCurrentlyActive is false unless a subclass overrides them.
/// </summary>
public class DealBase : ScriptableObject {
    public virtual void Init()
    {
        
    }

    public virtual bool IsCurrentlyActive()
    {
        return false;
    }

    public virtual void Restore()
    {
    }
}
