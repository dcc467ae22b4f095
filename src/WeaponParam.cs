/// <summary>
/// Pairs a gun ID with a flag for showing its red point.
/// </summary>
public class WeaponParam
{
    public int gunID;
    public bool isShowRedPoint;

    /// <summary>
    /// isShowRedPoint starts false; only the gun ID is set here.
    /// </summary>
    public WeaponParam(int gunID)
    {
        this.gunID = gunID;
    }
}
