/*
 * Shows a short-lived reward notice; the spawner sets ShowPosition, Type, Amount and ShowTime
 * before Start runs. Start refreshes the play scene's counter for the prize type, places the tip
 * at zero scale with its icon and "+amount", and schedules its destruction ShowTime + 1 seconds
 * later. Update counts ShowTime down, then plays Close if the animator is in Open, which leaves
 * the final second for that animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
public class DailyChallengeRewardTip : MonoBehaviour {
    
    public Transform Shine;
    public Image Icon;
    public Text Text_Amount;
    public DailyChallengeRewardSprite[] DailyChallengeRewardSprites;

    [HideInInspector]
    public Vector3 ShowPosition;
    [HideInInspector]
    public DailyChallengePrizeType Type;
    [HideInInspector]
    public int Amount;
    [HideInInspector]
    public float ShowTime = 2;

    private float curStayTime;
    private bool isExiting;
    private Animator animator;
	void Start () {

        // Assumes PlayScene.instance is set when the tip starts.
        switch (Type)
        {
            case DailyChallengePrizeType.Jewel:
                 PlayScene.instance.UpdateUIAmount(PropCoinGetType.Jewel);
                break;
            case DailyChallengePrizeType.LongPush:
                PlayScene.instance.UpdateUIAmount(PropCoinGetType.LongPush);
                break;
            case DailyChallengePrizeType.Spider:
                PlayScene.instance.UpdateUIAmount(PropCoinGetType.Spider);
                break;
            case DailyChallengePrizeType.Carrot:
                PlayScene.instance.UpdateUIAmount(PropCoinGetType.Carrot);
                break;
        }
      
        animator = GetComponent<Animator>();
        transform.localPosition = ShowPosition;
        transform.localScale = Vector3.zero;
        Icon.sprite = GetRewardSprite(Type);
        Text_Amount.text = "+" + Amount;
        curStayTime = ShowTime;
        Destroy(gameObject , ShowTime + 1);
    }
	
	// Update is called once per frame
	void Update () {
        if (curStayTime > 0)
        {
            curStayTime -= Time.deltaTime;
        }
        else
        {
            // isExiting limits the Close check to one attempt, even when the animator was not in
            // Open at that moment.
            if (!isExiting)
            {
                isExiting = true;
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
                {
                    animator.Play("Close");
                }
            }
        }
   
    }
    Sprite GetRewardSprite(DailyChallengePrizeType type)
    {
        return DailyChallengeRewardSprites.First(p => p.Type == type).Image;
    }
}
