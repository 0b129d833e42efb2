using System;
using UnityEngine;

/// <summary>
/// On the "Pig/Pig" prefab, beside its Animator. Hat, Glass and Clothes are the points the attire
/// models of Resources "Pig/Attire/&lt;key&gt;" hang on.
/// </summary>
public class PigController : MonoBehaviour
{
    public Transform Hat;
    public Transform Glass;
    public Transform Clothes;

    private Animator _Animator;

    void Awake()
    {
        _Animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Dresses the saved look; callers that show something else change it afterwards.
    /// </summary>
    void Start()
    {
        Backup();
    }

    public void CreateAnimator(string name)
    {
        _Animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Pig/" + name);
    }

    /// <summary>
    /// Takes off what hangs on the type's point and puts on the model of key; an empty key (the
    /// default look) leaves the point bare.
    /// </summary>
    public void CreateAttire(PigAttireType type, string key)
    {
        Transform point = type == PigAttireType.Hat ? Hat : type == PigAttireType.Glass ? Glass : Clothes;
        for (int i = 0; i < point.childCount; i++)
        {
            Destroy(point.GetChild(i).gameObject);
        }
        if (string.IsNullOrEmpty(key))
            return;

        GameObject go = Instantiate(Resources.Load<GameObject>("Pig/Attire/" + key));
        go.name = key;
        go.transform.SetParent(point, false);
        // The pig may sit on a UI layer (TipsPopUp), so the attire follows it.
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = gameObject.layer;
        }
    }

    /// <summary>
    /// Puts back what PigData says is worn, dropping any preview.
    /// </summary>
    public void Backup()
    {
        foreach (PigAttireType type in Enum.GetValues(typeof(PigAttireType)))
        {
            CreateAttire(type, PigData.CurData.GetUseAttireKey(type));
        }
    }

    /// <summary>
    /// One of the idle actions Action1 to Action3, at random.
    /// </summary>
    public void DoSomeThing()
    {
        _Animator.SetTrigger("Action" + UnityEngine.Random.Range(1, 4));
    }
}
