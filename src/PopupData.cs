/// <summary>
/// A popup waiting in MySceneManager's queue: the prefab name, the parameter sent to it, the
/// scene it may open in (null for any) and its place in the queue (lower opens first).
/// </summary>
public class PopupData
{
    public string Name;
    public object Parameter;
    public string SceneName;
    public int SortTag;
}
