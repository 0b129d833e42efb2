/*
 * Pops up a streak label at a random spot, choosing its sprite and sound from Count. It starts the
 * Close animation after 1.5 seconds and destroys the object at 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinGetTip : MonoBehaviour
{
    public Sprite[] Sprites;
    public AudioClip[] AudioClips;
    //连中次数 2-4次显示匹配连中文字，5次及以上未Amazing。
    [HideInInspector]
    public int Count;

    Animator animator;
    Image image;
    AudioSource _AudioSource;

    bool isExiting;
    float curStayTime = 1.5f;

    void Start()
    {
        animator = GetComponent<Animator>();
        image = GetComponent<Image>();
        _AudioSource = GetComponent<AudioSource>();

        transform.localScale = Vector3.zero;

        // Count 2 maps to the first sprite and clip, and counts past the arrays reuse the last
        // entry. Example: Count 7 with four sprites gives index 5, clamped to 3.
        var index = Count - 2;
        image.sprite = Sprites[index < Sprites.Length ? index : Sprites.Length - 1];
        if (PlayerData.CurPlayerData.MusicSwitch)//声音开关
        {
            _AudioSource.clip = AudioClips[index < AudioClips.Length ? index : AudioClips.Length - 1];
            _AudioSource.Play();
        }

        var x = UnityEngine.Random.Range(-200, 200);
        var y = UnityEngine.Random.Range(-500, 0);
        transform.localPosition = new Vector3(x, y, 0);

        Destroy(gameObject, curStayTime + 0.5f);
    }

    void Update()
    {
        if (curStayTime > 0)
        {
            curStayTime -= Time.deltaTime;
        }
        else if (!isExiting)
        {
            isExiting = true;

            // Close plays only if the animator is still in the Open state.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
            {
                animator.Play("Close");
            }
        }
    }
}
