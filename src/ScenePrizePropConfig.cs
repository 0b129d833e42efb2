using System;
using System.Collections.Generic;

/// <summary>
/// The prizes one scene can drop; GamePropNumericConfig.PrizePropWeightList holds one per SceneType.
/// </summary>
[Serializable]
public class ScenePrizePropConfig
{
    public List<PrizePropConfig> PrizePropWeightList;
}
