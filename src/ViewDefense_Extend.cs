using UnityEngine;

/// <summary>
/// Building type whose core is a multi-target defense.
/// </summary>
public class ViewTargetsDefense : ViewBuilding
{
    public ViewTargetsDefens theCore;
}

public class ViewBombDefense : ViewBuilding
{
    public ViewBombBlock theCore;
}
