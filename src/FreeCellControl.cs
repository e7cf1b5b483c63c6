using UnityEngine;

/// <summary>
/// A cell of the free (city) map grid that FreeMapCreate lays out: set up once when made,
/// redrawn by SetMapBlock after the whole grid exists.
/// </summary>
public class FreeCellControl : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void SetMapBlock()
    {
    }
}
