/// <summary>
/// The two pusher tables; SwitchScenePopup casts its button index to this type.
/// </summary>
public enum SceneType
{
    Farm,
    Beach,
    None,
}
